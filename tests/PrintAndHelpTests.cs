/*
 * Checks printing and the built help file. The print tests render the main window's PrintDocument
 * through a PreviewPrintController into page bitmaps and look for ink in fixed boxes of those
 * bitmaps. The help test reads the compiled help file from the program's build output.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static BumbleBee.Tests.Harness;

namespace BumbleBee.Tests
{
    public class PrintAndHelpTests
    {
        public PrintAndHelpTests()
        {
            Reset();
        }

        /// <summary>
        /// True if any pixel in the box from left to right and from top to bottom, right and bottom
        /// excluded, has a brightness below 0.8, that is, if something dark was drawn there.
        /// </summary>
        static bool Inked(Bitmap page, int left, int top, int right, int bottom)
        {
            for (int x = left; x < right; x++)
                for (int y = top; y < bottom; y++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.8) return true;
            return false;
        }

        [Fact]
        public void PrintLayoutMakesNumberedPagesOfTheHexView()
        {
            MainForm mf = Start();
            try
            {
                // With no image both print commands end in an error dialog instead of printing.
                Assert.Equal(new[] { "Error: No image to print" }, Dialogs(() => Click(mf, "printToolStripMenuItem")));
                Assert.Equal(new[] { "Error: No image to print." }, Dialogs(() => Click(mf, "printPreviewToolStripMenuItem")));

                // 128 lines of 16 bytes: three pages of the hex view.
                HexImage image = new HexImage();
                // 2048 bytes at 16 per line make 128 lines, and each address holds its own low
                // byte.
                for (int a = 0; a < 128 * 16; a++) image.Set(a, a & 0xFF);
                image.filename = "print.hex";
                image.SaveFile();
                Call(mf, "OpenFile", "print.hex");
                PrintDocument doc = (PrintDocument)Get(mf, "printDocument1");
                // The document is printed twice to check that a second run starts again at page
                // one and still gives three pages.
                for (int run = 0; run < 2; run++)
                {
                    PreviewPrintController preview = new PreviewPrintController();
                    doc.PrintController = preview;
                    doc.Print();
                    PreviewPageInfo[] pages = preview.GetPreviewPageInfo();
                    Assert.Equal(3, pages.Length);
                    Bitmap first = (Bitmap)pages[0].Image, last = (Bitmap)pages[2].Image;
                    Size m = first.Size;
                    // The file name at the left and "Page x / 3" at the right of the top margin.
                    Assert.True(Inked(first, 100, 100, 200, 114));
                    Assert.True(Inked(first, m.Width - 180, 100, m.Width - 100, 114));
                    // A full first page and a last page that ends early.
                    Assert.True(Inked(first, 100, m.Height - 140, 200, m.Height - 100));
                    // Near the bottom margin the last page is blank while its top lines carry ink,
                    // so it holds only the remaining lines.
                    Assert.False(Inked(last, 100, m.Height - 140, 200, m.Height - 100));
                    Assert.True(Inked(last, 100, 130, 200, 160));
                }
            }
            finally { mf.Close(); }
        }

        [Fact]
        public void PrintAfterAPreviewGoesToThePrinterAgain()
        {
            MainForm mf = Start(HexFile("preview.hex", ":020000001234B8"));
            try
            {
                Assert.Single(Dialogs(() => Click(mf, "printPreviewToolStripMenuItem")));
                // After the preview the document's controller must no longer be a preview one, or
                // the next Print would not reach the printer.
                Assert.False(((PrintDocument)Get(mf, "printDocument1")).PrintController.IsPreview);
            }
            finally { mf.Close(); }
        }

        [Fact]
        public void HelpFileIsBuiltWithItsPage()
        {
            // The relative path climbs from the test output folder to the program's build output,
            // where the help file is built.
            string chm = Path.Combine(Folder, "../../../../src/bin/Debug/net48/bumblebee.chm");
            string text = Encoding.ASCII.GetString(File.ReadAllBytes(chm));
            // A compiled HTML Help file begins with the signature ITSF; the page name is looked
            // for in the raw bytes read as ASCII.
            Assert.StartsWith("ITSF", text);
            Assert.Contains("/index.html", text);
        }
    }
}
