using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BumbleBee.Tests
{
    /// <summary>
    /// Runs the program's code as if BumbleBee.exe had been started from the test folder, and drives
    /// its forms: private members by name, modal dialogs through a timer of the message loop.
    /// </summary>
    static class Harness
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        static Harness()
        {
            // Application.StartupPath is the folder of the first command-line argument.
            mono_runtime_set_main_args(1, new string[] { Path.Combine(Folder, "BumbleBee.exe") });
            Directory.SetCurrentDirectory(Folder);
            Target.LoadTargetDefinitions();
        }

        /// <summary>
        /// Settings as at a first start, with no ini files.
        /// </summary>
        public static void Reset()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            File.Delete(Path.Combine(Folder, "bumblebee.ini"));
            File.Delete(Path.Combine(Folder, "recent.ini"));
            Settings.port = 1;
            Settings.baudrate = 19200;
            Settings.rts = Settings.dtr = Settings.autoClose = Settings.miniWindow = false;
            Settings.showSuccesDialogs = Settings.makeSounds = Settings.verifySetTarget = true;
            Settings.selectedTarget = null;
            Settings.defaultAction = Settings.ACTION_OPEN;
            Settings.autoReload = Settings.RELOAD_NO;
            Settings.TTYBaudrate = 19200;
            Settings.executelist = 0;
        }

        public static object Get(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(o, args);
        }

        public static void Click(object form, string item)
        {
            ((ToolStripItem)Get(form, item)).PerformClick();
        }

        /// <summary>
        /// Runs action; each modal dialog it opens (but the progress dialog, which closes itself)
        /// is handed to answer, or closed, and its title and texts are returned in order.
        /// </summary>
        public static List<string> Dialogs(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 50;
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || f is ProgressForm || !handled.Add(f)) continue;
                    seen.Add(f.Text + ": " + string.Join(" ", Texts(f)));
                    if (answer != null) answer(f); else f.Close();
                }
            };
            t.Start();
            try { action(); } finally { t.Stop(); }
            return seen;
        }

        public static IEnumerable<string> Texts(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is Label || child is TextBox) yield return child.Text;
                foreach (string s in Texts(child)) yield return s;
            }
        }

        public static Control Find(Control c, string name)
        {
            return c.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Pumps the message loop until done holds, for at most the given seconds.
        /// </summary>
        public static bool Until(Func<bool> done, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// A hex file in the program's folder, named as a user names it there (a name starting
        /// with '/' is an option).
        /// </summary>
        public static string HexFile(string name, params string[] records)
        {
            File.WriteAllLines(Path.Combine(Folder, name), records.Concat(new string[] { ":00000001FF" }));
            return name;
        }

        /// <summary>
        /// A started main window, as Program.Main makes it.
        /// </summary>
        public static MainForm Start(params string[] args)
        {
            MainForm mf = new MainForm(args);
            mf.Show();
            Application.DoEvents();
            return mf;
        }
    }
}
