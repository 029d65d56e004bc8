using System.Threading;
using System.IO;


using BumbleBee;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Autoreload thread class.
  /// </summary>
  public class AutoReloadThread
  {
    /// <summary>
    /// Poll interval in milliseconds.
    /// </summary>
    private const int timer = 1000;

    private MainForm mf;      
    
    private string file;
    /// <summary>
    /// LastWriteTime ticks as last seen. Any difference, older or newer, counts as a change.
    /// </summary>
    private long modified;
    private bool running = true;
    private bool paused;


    /// <summary>
    /// Set while the ask dialog is open, which suspends polling. dialogResp is 0 with no answer, 1
    /// for reload, 2 for skip.
    /// </summary>
    private bool waitDialog; 
    private int dialogResp;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="mf">MainForm instance</param>
    public AutoReloadThread(MainForm mf)
    {
      this.mf = mf;
      this.running = true;
      // The thread starts at construction. Its loop exits at most one interval after Stop.
      t = new Thread(new ThreadStart(Run));
      t.Start();
    }

    /// <summary>
    /// Stops thread.
    /// </summary>
    public void Stop()
    {
      running = false;
    }

    /// <summary>
    /// Sets file to watch.
    /// </summary>
    /// <param name="filename">File</param>
    public void SetFile(string filename)
    {
      // Taking the current timestamp keeps the newly set file from being reloaded at once. A null
      // file stops watching. Setting a file also ends a pause.
      this.file = filename;
      if (file != null)
      {
        FileInfo fi = new FileInfo(file);
        this.modified = fi.LastWriteTime.Ticks;
      }
      paused = false;
    }

    /// <summary>
    /// Pause reloader
    /// </summary>
    public void PauseReloader()
    {
      paused = true;
    }
    /// <summary>
    /// Resume reloader.
    /// </summary>
    public void ResumeReloader()
    {
      paused = false;
    }

    /// <summary>
    /// Give dialog answer.
    /// </summary>
    /// <param name="resp"></param>
    public void DialogAnswer(bool resp)
    {
      // Run picks up the answer on its next pass.
      dialogResp = resp ? 1 : 2;
    }

    /// <summary>
    /// Do reload.
    /// </summary>
    private void DoReload()
    {
      mf.ReloadFileFromOtherThread();
    }


    /// <summary>
    /// Thread run var.
    /// </summary>
    private Thread t;

    /// <summary>
    /// Run method.
    /// </summary>
    public void Run()
    {
      while (running)
      {
        try
        {
          Thread.Sleep(timer);
        }
        catch { }
        FileInfo fi;
        long newmodified;

        // The UI thread may set another file, or none, at any time.
        string f = this.file;
        if (Settings.autoReload != Settings.RELOAD_NO && !waitDialog && !paused)
        {

          if (f != null)
          {
            fi = new FileInfo(f);
            newmodified = fi.LastWriteTime.Ticks;
            //Check for update
            if (newmodified != modified)
            {
              if (Settings.autoReload == Settings.RELOAD_ASK)
              {
                waitDialog = true;
                mf.ShowReloadForm();
              }
              else
              {
                DoReload();
              }
              // Updated right away, so one change gives exactly one reload or one question.
              modified = newmodified;
            }
          }
        }
        // The answer is handled even when paused or when autoReload has changed. Rereading the
        // timestamp stops writes made while the dialog was open from prompting again. A file set
        // to none meanwhile has no timestamp.
        if (waitDialog && dialogResp > 0)
        {
          f = this.file;
          if (f != null)
          {
            modified = new FileInfo(f).LastWriteTime.Ticks;
          }
          if (dialogResp == 1)
          {
            DoReload();
          }
          dialogResp = 0;
          waitDialog = false;
        }
      }
    }   
  }
}
