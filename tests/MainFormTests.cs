/*
 * Drives the main window the way a user does, through the Harness helpers. Each test resets
 * settings and ini files in its constructor, starts a MainForm with optional command-line
 * arguments, and then clicks menu items or invokes private handlers by name. It reads results back
 * from the hex view's RichTextBox, the title, menu check marks, the Settings statics and the texts
 * of any modal dialogs Dialogs caught. Several tests close a window and start a new one to check
 * what carries over to the next start, such as the recent-file list and the saved settings. Tests
 * run one at a time, since they share the Settings statics, the open forms and the files in the
 * test folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static BumbleBee.Tests.Harness;

namespace BumbleBee.Tests
{
    /// <summary>
    /// The main window's own jobs, as a user reaches them through its menus.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// A 16-byte record at address 0; the view shows its first bytes as 0C 30 85 00, so the
        /// byte at address 0x2 is 0x85, which the double-click case relies on.
        /// </summary>
        const string Line = ":100000000C30850004308600FF30FE3F0000FE3FCC";
        /// <summary>
        /// A two-byte record that the view shows as 12 34; writing it over a file gives a change
        /// that reload and auto-reload can be seen to pick up.
        /// </summary>
        const string Changed = ":020000001234B8";

        /// <summary>
        /// xUnit makes a new instance for every test, so each one starts with first-start settings,
        /// no ini files and no open forms.
        /// </summary>
        public MainFormTests()
        {
            Reset();
        }

        /// <summary>
        /// Each view line starts with two six-digit address fields and a space after each, 14
        /// characters in all, followed by one two-digit hex byte and a space per byte.
        /// </summary>
        static string View(MainForm mf)
        {
            return ((RichTextBox)Get(mf, "richTextBox1")).Text;
        }

        [Fact]
        public void StartShowsMenusAndTargetsGroupedByFamily()
        {
            // Deleting the log first means the asserts below see only the lines of this one start
            // and close.
            File.Delete(Path.Combine(Folder, "log.txt"));
            MainForm mf = Start();
            try
            {
                MenuStrip menu = (MenuStrip)Get(mf, "menuStrip1");
                Assert.Equal(new[] { "&File", "&Target", "&Programmer", "&Settings", "&Help" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // The first drop-down entry of the set item hosts a control whose children are the
                // target choices; Distinct keeps only the first of any repeated text, so the list
                // reads Auto, then each family heading followed by its targets.
                ToolStripControlHost set = (ToolStripControlHost)((ToolStripMenuItem)Get(mf, "setToolStripMenuItem")).DropDownItems[0];
                string[] labels = set.Control.Controls.Cast<Control>().Select(c => c.Text).Distinct().ToArray();
                Assert.Equal(new[] { "Auto", "PIC12", "12f675", "PIC16", "16c84", "16f84a", "PIC18", "18f452" }, labels);
                Assert.Equal("BumbleBee - [untitled]", mf.Text);
            }
            finally { mf.Close(); }
            // The log is read only after Close, so that the line written on closing is in it.
            string log = File.ReadAllText(Path.Combine(Folder, "log.txt"));
            Assert.Contains("BumbleBee started", log);
            Assert.Contains("device definitions", log);
            Assert.Contains("BumbleBee closed", log);
        }

        [Fact]
        public void OpenSaveReloadNewAndRecentFiles()
        {
            string file = HexFile("file.hex", Line);
            MainForm mf = Start();
            // OpenFile is private, so it is invoked by name; the bare file name works because
            // Harness made the test folder the current directory.
            Call(mf, "OpenFile", file);
            Assert.StartsWith("000000 000000 0C 30 85 00", View(mf));
            Assert.Equal("BumbleBee - " + file, mf.Text);

            // Byte 0x20 lies past the record's 16 bytes; saving must add a one-byte record for it,
            // and ':0100200' is the start of a record of length 1 at address 0x0020.
            Call(mf, "SetDataValue", 0x20, 0xAB, DataEditForm.DATABYTE);
            Click(mf, "saveToolStripMenuItem");
            Assert.Contains(":0100200", File.ReadAllText(file));

            // The file is overwritten outside the program, so Reload must read the disk again to
            // show 12 34.
            File.WriteAllLines(file, new[] { Changed, ":00000001FF" });
            Click(mf, "reloadToolStripMenuItem");
            Assert.StartsWith("000000 000000 12 34", View(mf));

            Click(mf, "newToolStripMenuItem");
            Assert.Equal("", View(mf));
            Assert.Equal("BumbleBee - [untitled]", mf.Text);
            // The second window is a new MainForm, so the recent entry it shows comes from what
            // the first window stored.
            mf.Close();

            // The file is listed below Save As and Reload at the next start, and opens from there.
            mf = Start();
            ToolStripMenuItem fileMenu = (ToolStripMenuItem)Get(mf, "fileToolStripMenuItem");
            // The first recent entry is drop-down item 6 and carries the '&1' mnemonic; clicking
            // it opens the file as last written, so the view shows 12 34.
            Assert.Equal("&1 " + file, fileMenu.DropDownItems[6].Text);
            fileMenu.DropDownItems[6].PerformClick();
            Assert.StartsWith("000000 000000 12 34", View(mf));
            Click(mf, "exitToolStripMenuItem");
            // Exit may dispose the window or only hide it, and either one counts.
            Assert.True(mf.IsDisposed || !mf.Visible);
        }

        [Fact]
        public void EditDataAndDoubleClickSetTheImage()
        {
            // A file name given to Start is opened as a command-line argument.
            MainForm mf = Start(HexFile("edit.hex", Line));
            try
            {
                Dialogs(() => Click(mf, "editDataToolStripMenuItem"), f =>
                {
                    Find(f, "addressTextBox").Text = "0x2";
                    ((RadioButton)Find(f, "wordMSBRadioButton")).Checked = true;
                    Find(f, "dataTextBox").Text = "0x1234";
                    ((Button)Find(f, "OKbutton")).PerformClick();
                });
                // Address 0x2 is a word address, so the word 0x1234 lands on bytes 4 and 5, low
                // byte first: 34 12.
                Assert.StartsWith("000000 000000 0C 30 85 00 34 12", View(mf));

                // A double click on the third byte of the first line edits that byte.
                RichTextBox view = (RichTextBox)Get(mf, "richTextBox1");
                // The third byte of the line starts at 14 + 2 * 3 = 20, so position 21 falls on
                // its second digit, inside 85 at address 0x2.
                view.SelectionStart = 14 + 2 * 3 + 1;
                var seen = Dialogs(() => Call(mf, "richTextBox1_DoubleClick", view, EventArgs.Empty), f =>
                {
                    Find(f, "dataTextBox").Text = "0x77";
                    ((Button)Find(f, "OKbutton")).PerformClick();
                });
                // The dialog opens filled with the clicked byte's address and its current value,
                // 0x85, which Dialogs read from its text boxes.
                Assert.Contains("0x000002", seen[0]);
                Assert.Contains("0x85", seen[0]);
                Assert.StartsWith("000000 000000 0C 30 77 00", View(mf));

                // Without an image a double click edits nothing.
                Click(mf, "newToolStripMenuItem");
                view.SelectionStart = 0;
                // With no image, no modal form opens, so Dialogs returns an empty list.
                Assert.Empty(Dialogs(() => Call(mf, "richTextBox1_DoubleClick", view, EventArgs.Empty)));
            }
            finally { mf.Close(); }
        }

        /// <summary>
        /// Each row gives the reload mode, the answer to give if asked, whether the view should end
        /// up reloaded and, in the last row, whether New is clicked while the question is still
        /// open.
        /// </summary>
        [Theory]
        [InlineData(Settings.RELOAD_YES, null, true)]
        [InlineData(Settings.RELOAD_NO, null, false)]
        [InlineData(Settings.RELOAD_ASK, DialogResult.Yes, true)]
        [InlineData(Settings.RELOAD_ASK, DialogResult.No, false)]
        [InlineData(Settings.RELOAD_ASK, DialogResult.No, false, true)]
        public void AutoReloadWhenTheFileChanges(int mode, DialogResult? answer, bool reloaded, bool newWhileAsked = false)
        {
            string file = HexFile("auto.hex", Line);
            Settings.autoReload = mode;
            MainForm mf = Start(file);
            // art is the main window's reloader; its waitDialog flag and its thread t are read
            // below.
            object reloader = Get(mf, "art");
            bool asked = false;
            var seen = Dialogs(() =>
            {
                File.WriteAllLines(file, new[] { Changed, ":00000001FF" });
                // Moving the write time a minute ahead makes the new time certain to differ from
                // the one seen when the file was opened.
                File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
                // Until the file is reloaded, or the reloader has taken the answer No; with reload off,
                // for three of the reloader's one-second polls.
                Until(() => reloaded ? View(mf).Contains("12 34") : asked && !(bool)Get(reloader, "waitDialog"), mode == Settings.RELOAD_NO ? 3 : 60);
            }, f =>
            {
                asked = true;
                // The image may change while the question is open, as when a download ends.
                if (newWhileAsked) Click(mf, "newToolStripMenuItem");
                ((Button)(answer == DialogResult.Yes ? Find(f, "yesButton") : Find(f, "noButton"))).PerformClick();
            });
            Assert.Equal(reloaded, View(mf).Contains("12 34"));
            // Only ask mode puts up a question, and just once for the one change.
            Assert.Equal(mode == Settings.RELOAD_ASK ? 1 : 0, seen.Count);
            // Whatever was answered, the reloader's thread must still be running afterwards.
            Assert.True(((System.Threading.Thread)Get(reloader, "t")).IsAlive);
            mf.Close();
        }

        [Fact]
        public void SettingsAreSavedAtExitAndReadAtTheNextStart()
        {
            MainForm mf = Start();
            // Each click toggles one setting away from its Reset value; toolStripMenuItem14 is the
            // baud-rate item read back below as 38400, and askToolStripMenuItem sets reload to
            // ask, so noToolStripMenuItem must be unchecked later.
            foreach (string item in new[] { "toolStripMenuItem14", "activateRTSToolStripMenuItem", "activateDTRToolStripMenuItem", "verifyTargetToolStripMenuItem",
                "execTaskListToolStripMenuItem", "askToolStripMenuItem", "showConfirmationsToolStripMenuItem", "makeSoundsToolStripMenuItem", "toolStripMenuItem7" })
                Click(mf, item);
            // The task-list dialog turns on erase and verify, read back below as
            // EXECUTE_LIST_ERASE | EXECUTE_LIST_VERIFY.
            Dialogs(() => Click(mf, "configureTaskListToolStripMenuItem"), f =>
            {
                ((CheckBox)Find(f, "checkBoxEraseTarget")).Checked = true;
                ((CheckBox)Find(f, "checkBoxVerifyTarget")).Checked = true;
                ((Button)Find(f, "buttonOK")).PerformClick();
            });
            Click(mf, "miniWindowToolStripMenuItem");
            Assert.Equal(FormBorderStyle.FixedToolWindow, mf.FormBorderStyle);
            mf.Close();

            // Putting these statics back before the restart shows that the values asserted below
            // come from the saved ini file and not from memory.
            Settings.baudrate = 19200;
            Settings.executelist = 0;
            mf = Start();
            try
            {
                // Of the five baud-rate items only the third is checked, which matches 38400.
                Assert.Equal(new[] { false, false, true, false, false }, new[] { "toolStripMenuItem12", "toolStripMenuItem13", "toolStripMenuItem14", "toolStripMenuItem15", "toolStripMenuItem16" }
                    .Select(i => ((ToolStripMenuItem)Get(mf, i)).Checked));
                foreach (string on in new[] { "activateRTSToolStripMenuItem", "activateDTRToolStripMenuItem", "execTaskListToolStripMenuItem", "askToolStripMenuItem", "toolStripMenuItem7", "miniWindowToolStripMenuItem" })
                    Assert.True(((ToolStripMenuItem)Get(mf, on)).Checked, on);
                foreach (string off in new[] { "verifyTargetToolStripMenuItem", "showConfirmationsToolStripMenuItem", "makeSoundsToolStripMenuItem", "noToolStripMenuItem" })
                    Assert.False(((ToolStripMenuItem)Get(mf, off)).Checked, off);
                Assert.Equal(38400, Settings.baudrate);
                Assert.Equal(Settings.EXECUTE_LIST_ERASE | Settings.EXECUTE_LIST_VERIFY, Settings.executelist);
                Assert.Equal(FormBorderStyle.FixedToolWindow, mf.FormBorderStyle);
            }
            finally { mf.Close(); }
        }

        [Fact]
        public void MiniWindowKeepsEveryMenuInReach()
        {
            MainForm mf = Start();
            try
            {
                Click(mf, "miniWindowToolStripMenuItem");
                // In the mini window each top-level menu must end within the client width, so none
                // of them is cut off.
                Assert.All(((MenuStrip)Get(mf, "menuStrip1")).Items.Cast<ToolStripItem>(), i => Assert.True(i.Bounds.Right <= mf.ClientSize.Width, i.Text));
                Click(mf, "miniWindowToolStripMenuItem");
                Assert.Equal(FormBorderStyle.Sizable, mf.FormBorderStyle);
            }
            finally { mf.Close(); }
        }

        [Fact]
        public void CommandLineOptions()
        {
            string file = HexFile("cmd.hex", Line);
            // /target takes its device name from the next argument, matched in any case and stored
            // in lower case; /autoclose takes no argument.
            MainForm mf = Start(file, "/target", "pic16F84A", "/autoclose");
            Assert.Equal("16f84a", Settings.selectedTarget);
            Assert.True(Settings.autoClose);
            Assert.StartsWith("000000 000000 0C 30", View(mf));
            mf.Close();

            // The device name may also follow an equals sign in the same argument.
            mf = Start("/target=18F452");
            Assert.Equal("18f452", Settings.selectedTarget);
            mf.Close();

            // 'auto' leaves no target selected, the same null that Reset sets.
            mf = Start("/target", "auto");
            Assert.Null(Settings.selectedTarget);
            mf.Close();

            MainForm bad = null;
            // Start runs inside Dialogs because option errors open modal dialogs; both come in
            // argument order and the window still opens, which is why bad is closed afterwards.
            var seen = Dialogs(() => bad = Start("/nonsense", "/target", "12x999"));
            Assert.Equal(new[] { "Error: Unknown command line option: /nonsense", "Error: Target device 12x999 at command line option not found" }, seen);
            bad.Close();
        }

        [Fact]
        public void AboutAndAnEmptyPreservedValuesWindow()
        {
            MainForm mf = Start();
            try
            {
                var seen = Dialogs(() => Click(mf, "aboutToolStripMenuItem"));
                Assert.StartsWith("About: BumbleBee", seen.Single());
                Click(mf, "preservedValuesToolStripMenuItem");
                // pform is one PreserveForm that the menu shows again after Close, so closing it
                // only hides it.
                PreserveForm pf = (PreserveForm)Get(mf, "pform");
                Assert.True(pf.Visible);
                Assert.Empty(((ListView)Find(pf, "listView")).Items);
                pf.Close();
                Assert.False(pf.Visible);
                Click(mf, "preservedValuesToolStripMenuItem");
                Assert.True(pf.Visible);
            }
            finally { mf.Close(); }
        }
    }
}
