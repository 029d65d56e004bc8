/*
 * Runs the Target and Programmer jobs end to end against a Wisp648.Programmer object that answers
 * on port 1 and keeps the chip's memory in a dictionary the tests preset and read. Each test first
 * sets up that chip with Chip. It then either clicks the main window's items through Do, which
 * also runs the window's timer tick so that a worker error is shown, or drives MainThread directly
 * through Run, which waits for the worker's SetEnded on a Recorder that logs progress texts and
 * animation numbers. Dispose stops the chip after each test, and the constructor puts settings
 * back to port 1 and 19200 baud.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static BumbleBee.Tests.Harness;

namespace BumbleBee.Tests
{
    /// <summary>
    /// The Target and Programmer jobs, through WBus, BusTarget and MainThread, against the Wisp648
    /// stand-in on COM1 of the program's folder.
    /// </summary>
    public class ProgrammerTests : IDisposable
    {
        /// <summary>
        /// Device codes the chip reports; identification splits them, so 0x0563 shows as Device ID
        /// 0x0560 and Revision 0x0003, the low four bits. An id of -1 reads as FFFF.
        /// </summary>
        const int F84A = 0x0563, F452 = 0x0427, F675 = 0x0FC1;
        // Code words 0x0000-0x0003, data bytes at 0x2100 and 0x2101, the configuration word 0x2007.
        static readonly string[] Image = { ":08000000FF3001308500633F71", ":044200001200340074", ":02400E00F13F80" };

        /// <summary>
        /// Made by Chip and null in a test that never calls it, which Dispose allows for.
        /// </summary>
        Wisp648.Programmer chip;

        public ProgrammerTests()
        {
            Reset();
        }

        public void Dispose()
        {
            if (chip != null) chip.Stop();
        }

        /// <summary>
        /// contents lists address and value pairs, so it needs an even length; (0x10, 0x1234)
        /// presets word 0x10.
        /// </summary>
        void Chip(int id, bool pic18 = false, params int[] contents)
        {
            Dictionary<int, int> memory = new Dictionary<int, int>();
            for (int i = 0; i < contents.Length; i += 2) memory[contents[i]] = contents[i + 1];
            // Port 1 matches Settings.port after Reset, so the program's bus reaches this chip.
            chip = new Wisp648.Programmer(Folder, 1, id, pic18, memory);
        }

        int Word(int address)
        {
            // The dictionary indexer throws for an address the chip never holds, so the tests
            // check such addresses with ContainsKey.
            return chip.memory[address];
        }

        /// <summary>
        /// Clicks a menu item or button of the main window, then shows the worker's error, if any,
        /// as the main window's timer does once the progress dialog has closed.
        /// </summary>
        static List<string> Do(MainForm mf, string item, Action<Form> answer = null)
        {
            // timer1_Tick is called at once so that any error the worker left is shown inside
            // Dialogs now, not at some later tick.
            return Dialogs(() => { Click(mf, item); Call(mf, "timer1_Tick", mf, EventArgs.Empty); }, answer);
        }

        /// <summary>
        /// Records what the worker reports: each SetValues call as the task text followed by the
        /// percentage, for example 'Uploading...' with 250 as 'Uploading...250', and each animation
        /// number in order.
        /// </summary>
        class Recorder : ProgressDataAcceptor
        {
            public readonly ManualResetEvent Ended = new ManualResetEvent(false);
            public readonly List<string> Values = new List<string>();
            public readonly List<int> Animations = new List<int>();

            public void SetValues(int region, int address, int perc, string task, int addrWidth)
            {
                // SetValues may be called on the worker's thread, hence the lock on the list.
                lock (Values) Values.Add(task + perc);
            }
            public void SelectAnimation(int anim) { Animations.Add(anim); }
            public void SetMonitor(ProgressMonitor pm) { }
            public void SetEnded() { Ended.Set(); }
        }

        /// <summary>
        /// A part of -1 means no single region; as used here, action 2 writes the image to the
        /// chip, 1 reads a region back into the image and 4 runs the task list.
        /// </summary>
        static Recorder Run(MainThread mt, int action, int part = -1)
        {
            Recorder r = new Recorder();
            mt.SetAction(action, part, r);
            // The worker ends every action with SetEnded, however long the bus takes.
            r.Ended.WaitOne();
            return r;
        }

        [Fact]
        public void ProgrammerIdentifyShowsTypeAndVersion()
        {
            Chip(F84A);
            MainForm mf = Start();
            Assert.Equal(new[] { "Programmer: Programmer type: WISP648\nFirmware version: 1.10" }, Do(mf, "identifyToolStripMenuItem1"));
            mf.Close();
        }

        [Theory]
        [InlineData(F84A, false, null, true, "Target: Target: 16f84a\nDevice code: 0x0563\nDevice ID: 0x0560\nRevision: 0x0003")]
        [InlineData(F452, true, null, true, "Target: Target: 18f452\nDevice code: 0x0427\nDevice ID: 0x0420\nRevision: 0x0007")]
        [InlineData(-1, false, null, true, "Error: Target device not identified(Device code: FFFF; probably connection or power failure)")]
        [InlineData(F84A, false, "12f675", true, "Error: Connected target device does not match selected target.\nReturned ID code: 0x0563")]
        [InlineData(F84A, false, "12f675", false, "Target: Target: 12f675\nDevice code: 0x0563\nDevice ID: 0x0560\nRevision: 0x0003")]
        public void TargetIdentify(int id, bool pic18, string selected, bool verify, string shown)
        {
            Chip(id, pic18);
            Settings.selectedTarget = selected;
            Settings.verifySetTarget = verify;
            MainForm mf = Start();
            Assert.Equal(new[] { shown }, Do(mf, "identifyToolStripMenuItem"));
            mf.Close();
        }

        [Fact]
        public void EraseAndRunWithTheirConfirmations()
        {
            Chip(F84A, false, 0x10, 0x1234);
            MainForm mf = Start();
            Assert.Equal(new[] { "Erase: Target succesfully erased" }, Do(mf, "eraseToolStripButton"));
            // Erase removes the preset word, while the chip keeps its own device code at word
            // 0x2006.
            Assert.False(chip.memory.ContainsKey(0x10));
            Assert.Equal(F84A, Word(0x2006));
            Assert.Equal(new[] { "Run: Target succesfully put into run mode." }, Do(mf, "runToolStripMenuItem"));
            Click(mf, "showConfirmationsToolStripMenuItem");
            // The click switched confirmations off, so a successful Run opens no dialog at all.
            Assert.Empty(Do(mf, "runToolStripButton"));
            mf.Close();
        }

        [Fact]
        public void UploadVerifyAndDownloadFromTheMainWindow()
        {
            Chip(F84A);
            MainForm mf = Start(HexFile("up.hex", Image));
            Assert.Empty(Do(mf, "uploadToolStripButton"));
            // Words are stored low byte first, so the bytes FF 30 become the word 0x30FF.
            Assert.Equal(new[] { 0x30FF, 0x3001, 0x0085, 0x3F63 }, new[] { 0, 1, 2, 3 }.Select(Word));
            Assert.Equal(new[] { 0x12, 0x34, 0x3FF1 }, new[] { 0x2100, 0x2101, 0x2007 }.Select(Word));
            Assert.Empty(Do(mf, "verifyToolStripMenuItem"));

            // Changing one word on the chip makes verify report that word's address together with
            // the image's value and the chip's value.
            chip.memory[2] = 0x0086;
            Assert.Equal(new[] { "Error: Verify error at address 0x000002. Value in image is 0x0085 and value in target is 0x0086." }, Do(mf, "verifyToolStripButton"));

            // Download replaces the whole image with what the chip holds: the changed 0x0086
            // shows, the word after the image reads FF 3F, and the title loses the file name.
            Assert.Empty(Do(mf, "downloadToolStripButton"));
            string view = ((RichTextBox)Get(mf, "richTextBox1")).Text;
            Assert.StartsWith("000000 000000 FF 30 01 30 86 00 63 3F FF 3F", view);
            Assert.Equal("BumbleBee - [untitled]", mf.Text);
            mf.Close();
        }

        [Fact]
        public void ByRegion()
        {
            // Words 0x2000 and 0x2003 are preset for the ID download further down.
            Chip(F84A, false, 0x2000, 0x0001, 0x2003, 0x0004);
            MainForm mf = Start(HexFile("part.hex", Image));
            Assert.Empty(Do(mf, "uploadDataToolStripMenuItem"));
            Assert.Equal(new[] { 0x12, 0x34 }, new[] { 0x2100, 0x2101 }.Select(Word));
            // A data-only upload leaves the code words unwritten.
            Assert.False(chip.memory.ContainsKey(0));
            Assert.Empty(Do(mf, "uploadConfigurationToolStripMenuItem"));
            Assert.Equal(0x3FF1, Word(0x2007));
            Assert.Empty(Do(mf, "verifyDataToolStripMenuItem"));
            // Code was never uploaded, so its verify ends in exactly one error dialog.
            Assert.Single(Do(mf, "verifyCodeToolStripMenuItem"));

            // A region download is added to the image, which keeps its file name.
            Assert.Empty(Do(mf, "downloadIDToolStripMenuItem"));
            // Word address 0x2000 shows in the first column as 004000, so that column holds byte
            // addresses and the second holds word addresses; the unset words in between read
            // 0x3FFF.
            Assert.Contains("004000 002000 01 00 FF 3F FF 3F 04 00", ((RichTextBox)Get(mf, "richTextBox1")).Text);
            Assert.Equal("BumbleBee - part.hex", mf.Text);
            Assert.Empty(Do(mf, "downloadCodeToolStripMenuItem"));
            Assert.Empty(Do(mf, "uploadIDToolStripMenuItem"));
            Assert.Empty(Do(mf, "verifyConfigurationToolStripMenuItem"));
            mf.Close();
        }

        [Fact]
        public void Pic18BlockWriteVerifyAndRead()
        {
            Chip(F452, true);
            HexImage image = new HexImage();
            // Twenty code bytes valued 1 to 20, plus one byte at 0x200000, read back later as the
            // user-ID region, and one at 0x300001.
            for (int a = 0; a < 20; a++) image.Set(a, a + 1);
            image.Set(0x200000, 0x55);
            image.Set(0x300001, 0x22);
            MainThread mt = new MainThread();
            mt.SetImage(image);
            Run(mt, 2);
            Assert.Null(mt.GetError());
            Assert.Equal(Enumerable.Range(1, 20), Enumerable.Range(0, 20).Select(Word));
            // The chip holds 0xFF at byte 20, just past the image's last byte.
            Assert.Equal(0xFF, Word(20));
            Assert.Equal(0x55, Word(0x200000));
            Assert.Equal(0x22, Word(0x300001));
            Run(mt, 3, Target.REG_CODE);
            Assert.Null(mt.GetError());
            Run(mt, 1, Target.REG_USERID);
            // Reading the user-ID region puts its byte back into the MainThread's image.
            Assert.Equal(0x55, mt.GetImage().Get(0x200000));
            mt.Stop();
        }

        [Fact]
        public void ClusterWriteOfA14BitCodeRegionStepsOnFromTheClusterEnd()
        {
            // A PIC16D part writes its code in clusters of four words.
            Chip(F84A);
            Range[] ranges = { new Range(1024), new Range(0), new Range(0), new Range(0), new Range(0) };
            BusTarget bt = new BusTarget(new WBus(), new Target("16d", Target.ALG_PIC16D, Target.ISBITS_14, 0, 0, 0, ranges, null));
            bt.Connect();
            HexImage image = new HexImage();
            // Eight words at word addresses 0 to 7, each stored as two bytes, valued 0x100 to
            // 0x107: two clusters of four.
            for (int w = 0; w < 8; w++) image.SetW(w, 2, 0x100 + w);
            bt.Write(image, new[] { Target.REG_CODE });
            bt.Close();
            // Every word must sit at its own address, so the second cluster has to begin at word
            // 4, where the first ended.
            Assert.Equal(Enumerable.Range(0x100, 8), Enumerable.Range(0, 8).Select(Word));
        }

        [Fact]
        public void CancelInTheProgressDialogStopsADownload()
        {
            Chip(F452, true);
            MainForm mf = Start(HexFile("keep.hex", Image));
            // Dialogs skips the progress dialog, so this separate timer presses its Cancel button
            // every 300 ms while the download runs.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 300;
            t.Tick += (s, e) =>
            {
                foreach (ProgressForm pf in Application.OpenForms.OfType<ProgressForm>())
                    ((Button)Find(pf, "cancelButton")).PerformClick();
            };
            t.Start();
            // A cancelled download ends with no dialog.
            Assert.Empty(Do(mf, "downloadToolStripMenuItem"));
            t.Stop();
            // The stopped download leaves the image and its file as they were.
            Assert.Equal("BumbleBee - keep.hex", mf.Text);
            Assert.StartsWith("000000 000000 FF 30 01 30 85 00", ((RichTextBox)Get(mf, "richTextBox1")).Text);
            mf.Close();
        }

        [Fact]
        public void TaskListSplitsTheBarBetweenUploadAndVerify()
        {
            // A full code image of the 18F452: its verify outlasts many of the monitor's samples.
            Chip(F452, true, 0xF00010, 0x55);
            // All four steps run in one go, so the erase clears 0xF00010 before the upload and the
            // verify reads back the full image.
            Settings.executelist = Settings.EXECUTE_LIST_ERASE | Settings.EXECUTE_LIST_UPLOAD | Settings.EXECUTE_LIST_VERIFY | Settings.EXECUTE_LIST_RUN;
            HexImage image = new HexImage();
            for (int a = 0; a < 0x8000; a++) image.Set(a, a & 0xFF);
            MainThread mt = new MainThread();
            mt.SetImage(image);
            Recorder r = Run(mt, 4);
            Assert.Null(mt.GetError());
            Assert.False(chip.memory.ContainsKey(0xF00010));
            // Every byte holds its address's low byte, so 0x7F7F holds 0x7F.
            Assert.Equal(0x7F, Word(0x7F7F));
            // The first nonzero animation is 1, and 2 also turns up as the job moves from upload
            // to verify.
            Assert.Equal(1, r.Animations.First(a => a > 0));
            Assert.Contains(2, r.Animations);
            // Substring(12) skips the twelve characters of 'Uploading...' or 'Verifying...';
            // upload values stay at or below 500 and verify values at or above it, so the bar is
            // split between the two steps.
            Assert.All(r.Values.Where(v => v.StartsWith("Uploading...")), v => Assert.True(int.Parse(v.Substring(12)) <= 500));
            Assert.All(r.Values.Where(v => v.StartsWith("Verifying...")), v => Assert.True(int.Parse(v.Substring(12)) >= 500));

            // A zeroed word makes a verify-only list fail; GetError hands over the error once, so
            // the second call returns null.
            chip.memory[1] = 0;
            Settings.executelist = Settings.EXECUTE_LIST_VERIFY;
            Run(mt, 4);
            Assert.True(mt.WasError());
            Assert.StartsWith("Verify error at address 0x000001", mt.GetError().Message);
            Assert.Null(mt.GetError());
            mt.Stop();
        }

        [Fact]
        public void TaskListFromTheCommandLineThenClose()
        {
            Chip(F84A);
            Settings.defaultAction = Settings.ACTION_TASKLIST;
            Settings.executelist = Settings.EXECUTE_LIST_RELOAD | Settings.EXECUTE_LIST_UPLOAD | Settings.EXECUTE_LIST_VERIFY;
            // With the task list as default action, the list runs as soon as the file opens, and
            // /autoclose then closes the window within the 20 seconds Until allows.
            MainForm mf = Start(HexFile("auto.hex", Image), "/autoclose");
            Assert.True(Until(() => mf.IsDisposed || !mf.Visible, 20));
            Assert.Equal(0x3F63, Word(3));
        }

        [Fact]
        public void PreservedValuesAreReadBeforeEraseAndAddedToTheImage()
        {
            // Word 0x3FF holds 0x3430 and word 0x2007 holds 0x11FF; the image holds only a
            // configuration word.
            Chip(F675, false, 0x3FF, 0x3430, 0x2007, 0x11FF);
            Settings.showSuccesDialogs = false;
            MainForm mf = Start(HexFile("cal.hex", ":02400E00FF0FA2"));
            Assert.Empty(Do(mf, "eraseToolStripMenuItem"));
            PreserveForm pf = (PreserveForm)Get(mf, "pform");
            Assert.True(pf.Visible);
            ListView list = (ListView)Find(pf, "listView");
            Assert.Equal(new[] { "Oscillator Calibration 0x03FF 0x3430 0xFFFF", "Bandgap Calibration 0x2007 0x11FF 0x3000" },
                list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            // Erase cleared the word on the chip, but its value survives in the list.
            Assert.False(chip.memory.ContainsKey(0x3FF));

            ((Button)Find(pf, "addButton")).PerformClick();
            HexImage image = (HexImage)Get(mf, "image");
            Assert.Equal(0x3430, image.GetW(0x3FF, 2));
            // The configuration word takes only the 0x3000 bits from 0x11FF: the image's 0x0FFF
            // plus 0x11FF & 0x3000 = 0x1000 gives 0x1FFF.
            Assert.Equal(0x1FFF, image.GetW(0x2007, 2));

            // Cleared, the list is read again at the next Run.
            ((Button)Find(pf, "clearButton")).PerformClick();
            Assert.Empty(list.Items);
            Assert.Empty(Do(mf, "runToolStripMenuItem"));
            // The cleared list is filled again with both values during Run.
            Assert.Equal(2, list.Items.Count);
            mf.Close();
        }

        [Fact]
        public void TtyConsoleEchoesThroughTheTarget()
        {
            Chip(F84A);
            Settings.TTYBaudrate = 9600;
            TTYForm tty = new TTYForm("0002");
            tty.Show();
            Call(tty, "TTYForm_KeyPress", tty, new KeyPressEventArgs('A'));
            RichTextBox view = (RichTextBox)Get(tty, "richTextBox1");
            // Until keeps pumping messages, since the characters reach the view only after a
            // delay; one typed 'A' ends as 'AA'.
            Assert.True(Until(() => view.Text == "AA"));
            Click(tty, "clearToolStripMenuItem");
            Assert.Equal("", view.Text);
            Click(tty, "closeToolStripMenuItem");

            // The next connection's sync byte returns the programmer to commands.
            WBus bus = new WBus();
            bus.Connect();
            // The bus can identify the programmer again, so the console has left it ready for
            // commands.
            Assert.Equal(" WISP648", bus.programmingDeviceType);
            bus.Close();
        }

        [Fact]
        public void WithoutTheProgrammerEachJobEndsInAnError()
        {
            // No programmer answers on port 9, so every job ends in an error.
            Settings.port = 9;
            MainForm mf = Start(HexFile("none.hex", Image));
            foreach (string item in new[] { "identifyToolStripMenuItem1", "identifyToolStripMenuItem", "eraseToolStripMenuItem", "runToolStripMenuItem",
                "downloadToolStripMenuItem", "uploadToolStripMenuItem", "verifyToolStripMenuItem", "executeListToolStripMenuItem" })
            {
                // The task list is given an upload step, so that the task-list item has a job that
                // can fail.
                Settings.executelist = Settings.EXECUTE_LIST_UPLOAD;
                Assert.StartsWith("Error: ", Do(mf, item).Single());
            }
            mf.Close();
        }
    }
}
