/*
 * Runs programmer actions on one background thread that checks nextAction every 20 ms, so callers
 * only post requests through SetAction. Each action opens a new bus and target, connects to it and
 * identifies it, then downloads, uploads, verifies or runs the task list over the chosen regions.
 * When the action ends, after success or failure, the acceptor passed with the request gets
 * SetEnded. Results stay in fields for GetImage, WasError and GetError to read afterwards.
 */
using System;
using System.Threading;

namespace BumbleBee
{
    /// <summary>
    /// The worker thread that runs the programmer actions handed to it by SetAction:
    /// 1 download, 2 upload, 3 verify and 4 the task list.
    /// </summary>
    public class MainThread
    {
        private Thread thread;
        private bool running = true;
        private int action = 0;
        private volatile int nextAction = 0;
        private int part = -1;
        private int speed = 100;
        private ProgressDataAcceptor form;
        private BusTarget bt;
        private HexImage image;
        private HexImage readImage;
        private Exception error;
        private bool wasError;
        private bool stopped;

        public MainThread()
        {
            thread = new Thread(new ThreadStart(Run));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>
        /// Runs the action over all programmable regions.
        /// </summary>
        public void SetAction(int action, ProgressDataAcceptor form)
        {
            SetAction(action, -1, form);
        }

        /// <summary>
        /// Runs the action over the region part, or over all programmable regions when part is -1.
        /// </summary>
        public void SetAction(int action, int part, ProgressDataAcceptor form)
        {
            this.part = part;
            this.form = form;
            // nextAction is written last. Because it is volatile, this write makes part and form
            // visible to the worker before it can pick up the request.
            this.nextAction = action;
        }

        public int GetAction()
        {
            return action;
        }

        public void StopProces()
        {
            // stopped stops the remaining task list steps from starting and silences the success
            // sound. bt.Stop interrupts the step in progress.
            stopped = true;
            if (bt != null)
            {
                bt.Stop();
            }
        }

        public void SetImage(HexImage image)
        {
            this.image = image;
        }

        public HexImage GetImage()
        {
            return readImage;
        }

        /// <summary>
        /// Hands out the error of the last action once, when its progress dialog has closed.
        /// </summary>
        public Exception GetError()
        {
            System.Windows.Forms.Form f = form as System.Windows.Forms.Form;
            // The error is held back while the progress dialog is shown. The first call after the
            // dialog closes takes the error and clears it, so a second call gives null.
            if (f != null && f.Visible)
            {
                return null;
            }
            Exception e = error;
            error = null;
            return e;
        }

        public bool WasError()
        {
            return wasError;
        }

        private void Run()
        {
            while (running)
            {
                if (nextAction > 0)
                {
                    // action stays non-zero for GetAction while Execute runs. nextAction is
                    // cleared before the run, so a request posted during the run is kept for the
                    // next pass.
                    action = nextAction;
                    nextAction = 0;
                    Execute();
                    action = 0;
                }
                else
                {
                    Thread.Sleep(20);
                }
            }
        }

        private void Execute()
        {
            WBus wb = null;
            ProgressMonitor pm = null;
            int[] regions = part < 0 ? Target.progRegions : new int[] { part };
            // Settings.executelist is read once here, so changing it during the run does not
            // change the task list.
            int list = Settings.executelist;
            readImage = null;
            wasError = false;
            stopped = false;
            bt = null;
            try
            {
                wb = new WBus();
                bt = new BusTarget(wb);
                pm = new ProgressMonitor(this, bt, form, speed);
                bt.Connect();
                bt.Identify();
                if (action == 1)
                {
                    readImage = bt.Read(regions);
                }
                else if (action == 2)
                {
                    bt.Write(image, regions);
                }
                else if (action == 3)
                {
                    bt.Verify(image, regions);
                }
                else if (action == 4)
                {
                    // Enabled steps run in the order erase, upload, verify, run, and later steps
                    // are skipped once stopped is set. For example, with the erase and verify bits
                    // set, a cancel during erase skips verify.
                    if ((list & Settings.EXECUTE_LIST_ERASE) != 0 && !stopped) bt.Erase();
                    if ((list & Settings.EXECUTE_LIST_UPLOAD) != 0 && !stopped) bt.Write(image, regions);
                    if ((list & Settings.EXECUTE_LIST_VERIFY) != 0 && !stopped) bt.Verify(image, regions);
                    if ((list & Settings.EXECUTE_LIST_RUN) != 0 && !stopped) bt.Run();
                }
                // Close is reached only when every step succeeded. On failure, the catch closes
                // the bus directly instead.
                bt.Close();
                if (!stopped)
                {
                    Sound.OK();
                }
            }
            catch (Exception e)
            {
                wasError = true;
                error = e;
                if (wb != null)
                {
                    wb.Close();
                }
            }
            finally
            {
                if (pm != null)
                {
                    pm.Halt();
                }
                // SetEnded runs after success, failure and cancel alike, so the progress dialog
                // gets to close in each case.
                if (form != null)
                {
                    form.SetEnded();
                }
            }
        }
    }
}
