#!/bin/sh
# Starts the Wisp648 stand-in (stubs/) in the program's folder, then the program there with the
# modem-line library and MONO_IOMAP=all; program arguments are passed on, and the stand-in's chip
# options (such as "id=0x0560 0x3FF=0x3430") come from WISP648. The stand-in ends with the program.
top=$(cd "$(dirname "$0")" && pwd)
app=$top/src/bin/Debug/net48
stub=$top/stubs/Wisp648/bin/Debug/net48
# The program runs in its folder (WBus opens COM<n> there) and takes a name starting with '/' as
# an option, so files are handed on relative to that folder.
for arg in "$@"; do
  shift
  if [ -f "$arg" ]; then arg=$(realpath --relative-to="$app" "$arg"); fi
  set -- "$@" "$arg"
done
cd "$app" || exit 1
mono "$stub/Wisp648.exe" "$app" $WISP648 &
stand=$!
sleep 1
LD_PRELOAD=$stub/modemlines.so ALSA_CONFIG_PATH=$top/stubs/asound.conf MONO_IOMAP=all MONO_HELP_VIEWER=xchm mono BumbleBee.exe "$@"
kill $stand
