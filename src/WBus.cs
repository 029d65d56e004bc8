/*
 * Talks to a serial programming device. The constructor opens the port at 19200 baud. Connect
 * synchronizes, reads the device type and version, and can switch both sides to another baud rate.
 * Commands are then sent one character at a time, with each answer checked. Most low-level steps
 * close the port before rethrowing, so the port stays closed after such an exception.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace BumbleBee {
	public class WBus {
		private SerialPort sp;
		private int port;
		private int baudrate;
		private bool echoing = false;
		private int timeout = 10000;
		public String programmingDeviceType = "";
		public String programmingDeviceVersion = "";

		public WBus() : this(Settings.port, Settings.baudrate) {
		}

		public WBus(int port, int baudrate) {
			this.port = port;
			this.baudrate = baudrate;
			// The port always opens at 19200; the requested baudrate is applied later by Connect,
			// and only after the device accepts it.
			sp = new SerialPort("COM" + port, 19200, Parity.None, 8, StopBits.One);
			sp.ReadTimeout = 1000;
			sp.Handshake = Handshake.None;
			sp.RtsEnable = Settings.rts;
			sp.DtrEnable = Settings.dtr;
			sp.Open();
			Sleep(100);
		}

		public void Connect() {
			try {
				sp.RtsEnable = Settings.rts;
				sp.DtrEnable = Settings.dtr;
				SendBreak(200);
				Clear();

				// Only an echoing device returns the sync byte itself. That sets echoing, which
				// makes SendChar add 0x80 to every later byte.
				Write('\u00ff'); // Sync byte
				char b = Read();

				// find out if device is echoing
				echoing = (b == '\u00ff');

				SendSlowly(Common.DecToHex(0x0000, 4) + "h"); // Set address counter to 0

				Clear();

				SendExpect("t");
				programmingDeviceType = Get();
				SendExpect("v");
				programmingDeviceVersion = Get();

				if(baudrate != 19200) { // Check this only for non-default baudrates
					if((programmingDeviceType.Trim().ToUpper().Equals("WISP628") && Common.GetDouble(programmingDeviceVersion) > 1.02) || programmingDeviceType.Trim().ToUpper().Equals("WISP648")) { // Wisp628 1.02 and lower doesn't support setting the bus speed.
						// Set baudrate
						if(baudrate == 9600) SendExpect("0004"); else
						if(baudrate == 19200) SendExpect("0014"); else
						if(baudrate == 38400) SendExpect("0024"); else
						if(baudrate == 57600) SendExpect("0034"); else
						if(baudrate == 115200) SendExpect("0044"); else throw new Exception("Baudrate not supported: " + baudrate + " bps");
						// After the speed command, 'p' is sent and the port is reconfigured after
						// a 50 ms pause. Sending "tv" at the new speed then checks that the device
						// still answers.
						SendChar('p');
						Sleep(50);

						sp.BaudRate = baudrate;
						sp.DataBits = 8;
						sp.StopBits = StopBits.One;
						sp.Parity = Parity.None;
						sp.Handshake = Handshake.None;

						Clear();
						Sleep(100);

						SendExpect("tv");
					} else {
						throw new Exception("Bus speed setting not supported by device (only available on Wisp628 1.03 and higher and Wisp648). Please use 19200bps baudrate.");
					}
				}
			} catch(Exception e) {
				Close();
				throw e;
			}
		}

		private void Sleep(int time) {
			try {
				Thread.Sleep(time);
			} catch { }
		}

		private void SendBreak(int time) {
			try {
				sp.BreakState = true;
				Sleep(time);
				sp.BreakState = false;
			} catch(Exception e) {
				Close();
				throw e;
			}
		}

		private void Clear() {
			try {
				Sleep(100);
				sp.DiscardInBuffer();
			} catch (Exception e) {
				Close();
				throw e;
			}
		}

		private void Write(char c) {
			try {
				sp.BaseStream.WriteByte((byte)c);
				sp.BaseStream.Flush();
			} catch(Exception e) {
				Close();
				throw e;
			}
		}

		private char Read() {
			try {
				return (char)sp.BaseStream.ReadByte();
			} catch(Exception e) {
				Close();
				throw e;
			}
		}

		public void TTYConnect() {
			sp.BaudRate = Settings.TTYBaudrate;
			sp.DataBits = 8;
			sp.StopBits = StopBits.One;
			sp.Parity = Parity.None;
			sp.Handshake = Handshake.None;
			Clear();
		}

		public void Close() {
			try {
				sp.Close();
			} catch { }
		}

		public void SendChar(char c) {
			if(echoing) c += '\u0080';
			Write(c);
		}

		public char ReceiveChar() {
			long t1, t2;
			t1 = DateTime.Now.Ticks;
			t2 = t1;
			// Ticks are 100 ns, so the timeout of 10000 ms is 100,000,000 ticks. Thread.Sleep(0)
			// only yields, so this loop polls.
			while(sp.BytesToRead == 0 && (t2 - t1) < timeout * TimeSpan.TicksPerMillisecond) {
				try {
					Thread.Sleep(0);
				} catch { }
				t2 = DateTime.Now.Ticks;
			}
			if((t2 - t1) >= timeout * TimeSpan.TicksPerMillisecond) throw new Exception("I/O operation timed out");
			return Read();
		}

		/// <summary>
		/// Throws at once when nothing is buffered instead of polling, so it suits callers that
		/// already know a byte is waiting.
		/// </summary>
		public char ReceiveCharFast() { // no polling
			if(sp.BytesToRead == 0) throw new Exception("I/O operation timed out");
			return Read();
		}

		/// <summary>
		/// Each character must come back as its echo, with lowercase letters expected in upper
		/// case, so "0000h" expects "0000H".
		/// </summary>
		public void SendSlowly(String s) {
			for(int i = 0; i < s.Length; i++) {
				char c = s[i];
				char ex = c;
				if(c > '`' && c < '{') {
					ex -= (char)32;
				}
				char a = SendReceive(c);
				if(a != ex) {
					throw new Exception("Protocol error: send=" + c + " received=" + a);
				}
			}
		}

		/// <summary>
		/// A '?' reply means the device rejected the character and becomes an exception; any other
		/// reply is returned for the caller to check.
		/// </summary>
		public char SendReceive(char c) {
			SendChar(c);
			char b = ReceiveChar();
			if(b == '?') {
				throw new Exception("Error sending command: " + c);
			}
			return b;
		}

		public void SendExpect(String s) {
			for(int i = 0; i < s.Length; i++) {
				char c = s[i];
				char ex = c;
				if(c > '`' && c < '{') {
					ex -= (char)32;
				}
				char a = SendReceive(c);
				if(a != ex) {
					throw new Exception("Protocol error: send=" + c + " received=" + a);
				}
			}
		}

		public String Get() {
			return Get(0);
		}

		/// <summary>
		/// With n &gt; 0, reads exactly n bytes, one 'n' command each. With n 0, a first byte other
		/// than space means a four-character field. A space starts a variable field, read up to the
		/// next space (which is not kept) and capped at 32 characters including the leading space;
		/// for example, replies ' ', 'A', 'B', ' ' give " AB".
		/// </summary>
		public String Get(int n) {
			String s = "";
			if(n > 0) {
				for(int i = 0; i < n; i++) {
					char c = SendReceive('n');
					s += c;
				}
			} else {
				char c = SendReceive('n'); // get first byte
				s += c;
				if(c != ' ') { // not empty
					for(int i = 0; i < 3; i++) { // 3 more
						c = SendReceive('n');
						s += c;
					}
				} else { // first chracter is space
					bool first = true;
					while((c != ' ' || first) && (s.Length < 32)) { // until empty (second empty?)
						if(!first) s += c;
						c = SendReceive('n');
						first = false;
					}
				}
			}
			return s;				
		}

	}
}
