/*
 * Three helpers. Log appends timestamped lines to log.txt in the application folder and ignores
 * any failure. TTYRecieveThread runs a background thread that reads characters from a TTYForm one
 * at a time and hands each over through a one-character slot guarded by a flag. ProgressMonitor
 * runs a thread that copies a BusTarget's region, address, percentage and task to a
 * ProgressDataAcceptor every `speed` milliseconds and picks an animation whenever the task text
 * changes. Both threaded classes start their thread in the constructor and end it by clearing a
 * flag that the loop checks on each pass.
 */
using System;
using System.Threading;

using System.Windows.Forms;
using System.IO;

namespace BumbleBee
{
	public class Log
	{
        public static void write(string msg) {
            write(msg, true);
        }
        /// <summary>
        /// With append false the file is overwritten, so the log starts fresh with this line.
        /// </summary>
        public static void write(string msg, bool append) {
            try {
                TextWriter tw = new StreamWriter(Application.StartupPath + @"\log.txt", append);
                // write a line of text to the file
                tw.WriteLine(now() + msg);
                // close the stream
                tw.Close();
            } catch {}
        }

        /// <summary>
        /// The message, a dashed line, the stack trace and a double rule go in as separate lines,
        /// so each error appears as one block.
        /// </summary>
        public static void error(Exception ex) {
            try {
                TextWriter tw = new StreamWriter(Application.StartupPath + @"\log.txt", true);
                // write a line of text to the file
                tw.WriteLine(now() + ex.Message);
                tw.WriteLine("----------------------------------------------------------------------");
                tw.WriteLine(ex.StackTrace);
                tw.WriteLine("======================================================================");
                // close the stream
                tw.Close();
            } catch {}
        }

        /// <summary>
        /// The stamp has the form year-month-day hour:minute:second'milliseconds, with zero-padded
        /// fields. A four-digit year gives 23 characters, and padding to 25 leaves two spaces
        /// before the message.
        /// </summary>
        private static string now() {
            DateTime n=DateTime.Now;
            string s = n.Year.ToString()+"-"+n.Month.ToString().PadLeft(2, '0')+"-"+n.Day.ToString().PadLeft(2, '0')+" ";
            s=s+n.Hour.ToString().PadLeft(2, '0')+":"+n.Minute.ToString().PadLeft(2, '0')+":"+n.Second.ToString().PadLeft(2, '0');
            s=s+"'"+n.Millisecond.ToString().PadLeft(3, '0');
            return s.PadRight(25, ' ');
        }
	}
	public class TTYRecieveThread
	{
		private TTYForm tty;
		private bool running = true, available = false;
		private Thread t;
		private char chr;

		/// <summary>
		/// The reader thread starts at once, so ReceiveChar may be called before the constructor
		/// returns.
		/// </summary>
		public TTYRecieveThread(TTYForm tty)
		{
			this.tty = tty;
			running = true;
			t = new Thread(new ThreadStart(Run));
			t.Start();
		}

		private void Run()
		{
			while (running)
			{
				// While a character is still waiting unread, ReceiveChar is not called, so a
				// pending character is never overwritten. A failed read is ignored and tried again
				// after the 10 ms pause.
				if (!available)
				{
					try
					{
						chr = tty.ReceiveChar();
						available = true;
					}
					catch {	}
				}
				try
				{
					Thread.Sleep(10);
				}
				catch {}
			}
		}

		/// <summary>
		/// Only the flag is cleared. The thread ends after the ReceiveChar call in progress returns
		/// and its sleep finishes.
		/// </summary>
		public void Stop()
		{
			running = false;
		}

		public bool IsAvailable()
		{
			return available;
		}

		public char GetChar()
		{
			// The character is taken before the flag is cleared, which lets the reader thread
			// fetch the next one.
			char c = chr;
			available = false;
			return c;
		}
	}
    public class ProgressMonitor
    {
        private MainThread mt;
        private BusTarget bt;
        private ProgressDataAcceptor pda;
        private Thread thread;
        private bool running = true;
        private int speed = 250;
        private int addrWidth = 1;
        private string vt = "";
    
        /// <summary>
        /// Registering with the acceptor lets it call back into this monitor, for example through
        /// StopProces.
        /// </summary>
        public ProgressMonitor(MainThread mt, BusTarget bt, ProgressDataAcceptor pda, int speed)
        {
            this.mt = mt;
            this.bt = bt;
            this.pda = pda;
            this.speed = speed;
            if (pda != null)
            {
                pda.SetMonitor(this);
            }
            thread = new Thread(new ThreadStart(Run));
            thread.Start();
        }
        
        public void Run()
        {
            while (running)
            {
                if (pda != null)
                {
                    // For action 4, with both upload and verify in the execute list, the two
                    // passes share one bar. For example, a percentage of 600 gives p = 300, which
                    // is shown as 300 while uploading and 800 while verifying. Any other task
                    // leaves the bar unchanged in this mode.
                    if (mt.GetAction() == 4 && (Settings.executelist & Settings.EXECUTE_LIST_VERIFY) == Settings.EXECUTE_LIST_VERIFY && (Settings.executelist & Settings.EXECUTE_LIST_UPLOAD) == Settings.EXECUTE_LIST_UPLOAD)
                    {
                        int p=bt.GetPercentage() / 2;
                        if(p > 500) {
                            p = 500;
                        }
                        if (bt.GetTask().Equals("Uploading..."))
                        {
                            pda.SetValues(bt.GetRegion(), bt.GetAddress(), p, bt.GetTask(), addrWidth);
                        }
                        else if (bt.GetTask().Equals("Verifying..."))
                        {
                            pda.SetValues(bt.GetRegion(), bt.GetAddress(), 500+p, bt.GetTask(), addrWidth);
                        }
                    }
                    else
                    {
                        pda.SetValues(bt.GetRegion(), bt.GetAddress(), bt.GetPercentage(), bt.GetTask(), addrWidth);
                    }
                    
                    //Change animation
                    if(mt.GetAction() == 4  &&  !bt.GetTask().Equals(vt)) {
                        if (bt.GetTask().Equals("Uploading..."))
                        {
                            pda.SelectAnimation(1);
                        }
                        else if (bt.GetTask().Equals("Verifying..."))
                        {
                            pda.SelectAnimation(2);
                        }
                        else if (bt.GetTask().Equals("Ready")) {
                            pda.SelectAnimation(3);
                        }
                        else
                        {
                            pda.SelectAnimation(0);
                        }
                        vt = bt.GetTask();
                    }
                }
                // Once the width is 4 or 6 it is never recalculated; until a target with a device
                // code above zero is known, addresses are shown one digit wide.
                if(addrWidth < 4) {
                    if(bt.GetTarget()!=null) {
                        if(bt.GetDeviceCode() > 0) {
                            // 16-bit targets need six address digits, all others four.
                            if(bt.GetTarget().isbits==Target.ISBITS_16) {
                                addrWidth=6;
                            }
                            else {
                                addrWidth=4;
                            }
                        }
                    }
                }
                try
                {
                    Thread.Sleep(speed);
                }
                catch { }
            }
        }

        /// <summary>
        /// The main thread is asked to stop first, and then this monitor reports one last time and
        /// ends its loop.
        /// </summary>
        public void StopProces()
        {
            mt.StopProces();
            Halt();
        }

        /// <summary>
        /// The final SetValues call makes sure the acceptor shows the last state, even if the loop
        /// is still sleeping. The thread exits once its current sleep ends.
        /// </summary>
        public void Halt()
        {
            if (pda != null)
            {
                pda.SetValues(bt.GetRegion(), bt.GetAddress(), bt.GetPercentage(), bt.GetTask(), addrWidth);
            }
            running=false;
        }

        public bool IsAlive()
        {
            return thread.IsAlive;
        }

	}
}
