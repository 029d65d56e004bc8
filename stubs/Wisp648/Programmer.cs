// Stand-in for a Wisp648 PIC programmer with one simulated chip, for machines without the device.
// It makes a pseudo-terminal, links it as COM<n> in a folder, and answers the programmer's
// protocol as WBus and BusTarget use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Wisp648
{
    public class Programmer
    {
        [DllImport("libc")] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);

        const int O_RDWR = 2, O_NOCTTY = 0x100;

        /// <summary>The chip's memory: 14-bit words, or bytes on a PIC18, by address.</summary>
        public readonly Dictionary<int, int> memory = new Dictionary<int, int>();
        public readonly string link;
        private readonly int deviceId;
        private readonly bool pic18;
        private int master, slave;
        private volatile bool running = true;

        private string digits = "";
        private int counter;
        private bool family18, passThrough;
        private readonly Queue<char> output = new Queue<char>();

        /// <param name="deviceId">the chip's device ID, or -1 for a chip without one</param>
        public Programmer(string folder, int port, int deviceId, bool pic18, IDictionary<int, int> contents)
        {
            this.deviceId = deviceId;
            this.pic18 = pic18;
            foreach (KeyValuePair<int, int> kv in contents) memory[kv.Key] = kv.Value;
            StoreId();
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) throw new IOException("No pseudo-terminal");
            string name = Marshal.PtrToStringAnsi(ptsname(master));
            // An open slave keeps the master readable while the program has the port closed.
            slave = open(name, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            link = Path.Combine(folder, "COM" + port);
            File.Delete(link);
            if (symlink(name, link) != 0) throw new IOException("Cannot link " + link);
            Thread t = new Thread(Run);
            t.IsBackground = true;
            t.Start();
        }

        private void StoreId()
        {
            if (deviceId < 0) return;
            if (pic18)
            {
                memory[0x3FFFFE] = deviceId & 0xFF;
                memory[0x3FFFFF] = deviceId >> 8;
            }
            else
            {
                memory[0x2006] = deviceId;
            }
        }

        public void Stop()
        {
            running = false;
            File.Delete(link);
            write(slave, new byte[] { 0 }, (IntPtr)1);
        }

        private void Run()
        {
            byte[] b = new byte[1];
            while (running && (long)read(master, b, (IntPtr)1) == 1)
            {
                if (!running) break;
                write(master, new byte[] { (byte)Answer((char)b[0]) }, (IntPtr)1);
            }
            close(slave);
            close(master);
        }

        /// <summary>
        /// The answer to one byte received from the host.
        /// </summary>
        public char Answer(char c)
        {
            if (passThrough)
            {
                // The target echoes every byte until the sync byte returns to commands.
                if (c != '\u00ff') return c;
                passThrough = false;
                return '?';
            }
            if (Uri.IsHexDigit(c))
            {
                digits += c;
                return char.ToUpper(c);
            }
            string d = digits;
            digits = "";
            int value = d.Length > 0 && d.Length <= 6 ? int.Parse(d, NumberStyles.HexNumber) : 0;
            switch (c)
            {
                case 't': Load(" WISP648 "); break;
                // The version is always 1.10 in this stub, where a real programmer reports the
                // firmware it runs.
                case 'v': Load("1.10"); break;
                case 'n': return output.Count > 0 ? output.Dequeue() : '?';
                case 'h':
                case 'm': counter = value; break;
                case 'i': counter++; break;
                case 'x': Select(d); break;
                case 'r': Read(); break;
                case 'w': Write(d); break;
                case 'g': break;
                case 'p':
                    if ((value & 0xF) != 4) passThrough = true;
                    break;
                default: return '?';
            }
            return char.ToUpper(c);
        }

        private void Load(string s)
        {
            output.Clear();
            foreach (char c in s) output.Enqueue(c);
        }

        /// <summary>
        /// x: the last digit opens program (c), configuration (d) or data (f) memory, or erases (e);
        /// the digits before it name the family, 3 and 9 being the PIC18 ones.
        /// </summary>
        private void Select(string d)
        {
            if (d.Length == 0) return;
            int family = d.Length > 1 ? int.Parse(d.Substring(0, d.Length - 1), NumberStyles.HexNumber) : 0;
            family18 = family == 3 || family == 9;
            switch (char.ToLower(d[d.Length - 1]))
            {
                case 'c': counter = 0; break;
                case 'd': counter = family18 ? 0x300000 : 0x2000; break;
                case 'f': counter = family18 ? 0xF00000 : 0x2100; break;
                case 'e':
                    memory.Clear();
                    StoreId();
                    break;
            }
        }

        private void Read()
        {
            int v;
            if (family18)
            {
                Load((memory.TryGetValue(counter, out v) ? v : 0xFF).ToString("X2"));
                counter++;
            }
            else
            {
                Load((memory.TryGetValue(counter, out v) ? v : counter >= 0x2100 ? 0x00FF : 0x3FFF).ToString("X4"));
            }
        }

        private void Write(string d)
        {
            if (d.Length <= 4)
            {
                memory[counter] = int.Parse(d, NumberStyles.HexNumber) & (family18 ? 0xFF : 0x3FFF);
                return;
            }
            int width = family18 ? 2 : 4;
            for (int i = 0; i < d.Length / width; i++)
            {
                memory[counter + i] = int.Parse(d.Substring(i * width, width), NumberStyles.HexNumber);
            }
            // A block or cluster write leaves the counter past its last word.
            counter += d.Length / width;
        }

        /// <summary>
        /// Wisp648.exe folder [port=N] [id=ID] [pic18] [address=value ...]
        /// </summary>
        static void Main(string[] args)
        {
            int port = 1, id = -1;
            bool pic18 = false;
            Dictionary<int, int> contents = new Dictionary<int, int>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] kv = args[i].Split('=');
                if (kv[0] == "pic18") pic18 = true;
                else if (kv[0] == "port") port = Number(kv[1]);
                else if (kv[0] == "id") id = Number(kv[1]);
                else contents[Number(kv[0])] = Number(kv[1]);
            }
            Programmer p = new Programmer(args.Length > 0 ? args[0] : ".", port, id, pic18, contents);
            Console.WriteLine("Wisp648 stand-in on " + p.link);
            Thread.Sleep(Timeout.Infinite);
        }

        static int Number(string s)
        {
            return s.StartsWith("0x") ? int.Parse(s.Substring(2), NumberStyles.HexNumber) : int.Parse(s);
        }
    }
}
