/*
 * Exercises the core rules through xUnit facts. They cover how Range parses part strings with
 * masks and relocations, what the target definitions report for two named parts, how IniFile falls
 * back to defaults, and how HexImage round-trips data and reports errors. xUnit builds a new
 * instance for every fact, so the constructor's Reset runs before each one. The file-based facts
 * write into the Harness Folder.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static BumbleBee.Tests.Harness;

namespace BumbleBee.Tests
{
    /// <summary>
    /// The rules the jobs rest on: ranges of the target definitions, the ini file and hex files.
    /// </summary>
    public class RulesTests
    {
        public RulesTests()
        {
            Reset();
        }

        [Fact]
        public void RangePartsMasksAndRelocations()
        {
            // Commas separate parts: 0x10 to 0x12 carries mask 0x0F, and the single address 0x20
            // relocates to 0x100.
            Range r = new Range("0x10-0x12 MASK=0x0F, 0x20 RELOCATE=0x100");
            r.Add("5");
            // Content comes back ascending even though 5 was added last; passing true reverses the
            // order.
            Assert.Equal(new[] { 5, 0x10, 0x11, 0x12, 0x20 }, r.RangeContent().Cast<int>());
            Assert.Equal(new[] { 0x20, 0x12, 0x11, 0x10, 5 }, r.RangeContent(true).Cast<int>());
            Assert.Equal(5, r.rstart);
            Assert.Equal(0x20, r.rend);
            // rsize counts addresses (5), not the span from rstart to rend (28).
            Assert.Equal(5, r.rsize);
            Assert.True(r.masked && r.relocated);
            // 0x11 lies in the masked part, so 0xFA AND 0x0F gives 0x0A; 0x20 has no mask and
            // keeps its value.
            Assert.Equal(0x0A, r.ApplyMask(0x11, 0xFA));
            Assert.Equal(0xFA, r.ApplyMask(0x20, 0xFA));
            Assert.Equal(0x100, r.RelocatedAddress(0x20));
            Assert.Equal(0x11, r.RelocatedAddress(0x11));

            // A Range built from 0 has no addresses at all.
            Range empty = new Range(0);
            Assert.Empty(empty.RangeContent());
            Assert.Equal(0, empty.rsize);
        }

        [Fact]
        public void TargetDefinitionsGiveRegionsAndPreservedAddresses()
        {
            Target t = Target.GetPicByName("12F675");
            Assert.Equal(Target.ALG_PIC16B, t.algorithm);
            Assert.Equal(1024, t.GetRegion(Target.REG_CODE).rsize);
            // 0x217F is the last data address and 0x2180 the first one outside.
            Assert.True(t.inRegion(Target.REG_DATA, 0x217F));
            Assert.False(t.inRegion(Target.REG_DATA, 0x2180));
            Assert.Equal(0x2000, t.GetRegion(Target.REG_CONFIG).rbase);
            // The 0x2007 entry keeps band-gap calibration bits selected by mask 0x3000.
            Assert.Equal(new[] { 0x3FF, 0x2007 }, t.preserve.GetPreservedAddresses());
            Assert.Equal(Preserve.PRESERVE_BANDGAPCAL, t.preserve.ps[0x2007]);
            Assert.Equal(0x3000, t.preserve.pm[0x2007]);

            Target f452 = Target.GetPicByName("18f452");
            Assert.Equal(new[] { 0x3FFFFF, 0x3FFFFE }, f452.GetRegion(Target.REG_DEVID).RangeContent(true).Cast<int>());
            Assert.Equal(0x30000D, f452.GetRegion(Target.REG_CONFIG).rend);
            // The same code finds the 18f452 only when the second argument is true.
            Assert.Same(f452, Target.GetPicByCode(0x0433, true));
            Assert.Null(Target.GetPicByCode(0x0433, false));
        }

        [Fact]
        public void IniFileKeepsDefaultsForMissingOrUnknownValues()
        {
            string path = Path.Combine(Folder, "rules.ini");
            File.Delete(path);
            IniFile ini = new IniFile(path);
            // A missing file throws rather than yielding defaults.
            Assert.Throws<FileNotFoundException>(() => ini.readFile());
            File.WriteAllLines(path, new[] { "autoreload=Sometimes", "default action=Execute Task List", "rts=True" });
            ini.readFile();
            // "Sometimes" matches no name, so the default is returned.
            Assert.Equal(Settings.RELOAD_NO, ini.getConstIntValue("autoreload", Settings.RELOAD_NO, Settings.relActionNames, Settings.relActions));
            Assert.Equal(Settings.ACTION_TASKLIST, ini.getConstIntValue("default action", Settings.ACTION_OPEN, Settings.actionNames, Settings.actions));
            Assert.True(ini.getBooleanValue("rts", false));
            Assert.Equal(7, ini.getIntValue("port", 7));
            ini.setConstIntValue("autoreload", Settings.RELOAD_ASK, Settings.relActionNames, Settings.relActions);
            ini.writeFile();
            // setConstIntValue stores the constant's name, so RELOAD_ASK is written as "Ask".
            Assert.Contains("autoreload=Ask", File.ReadAllLines(path));
        }

        [Fact]
        public void HexFileSavedAcrossA64KBoundaryLoadsTheSame()
        {
            HexImage image = new HexImage();
            // 16 addresses, 0xFFF8 to 0x10007, straddle 0x10000, so the writer must change the
            // upper address part between records.
            for (int a = 0xFFF8; a < 0x10008; a++) image.Set(a, a & 0xFF);
            image.filename = Path.Combine(Folder, "cross.hex");
            image.SaveFile();
            HexImage loaded = new HexImage(image.filename);
            Assert.Equal(image.GetInternalData().Keys.Cast<int>(), loaded.GetInternalData().Keys.Cast<int>());
            Assert.Equal(0x07, loaded.Get(0x10007));
        }

        [Fact]
        public void HexFileErrorsNameTheLine()
        {
            // The first line fails its checksum, so the error is raised before the short second
            // line is reached.
            string file = HexFile("bad.hex", ":0400000001020304F1", ":04001000010203");
            Exception e = Assert.Throws<Exception>(() => new HexImage(file));
            Assert.Equal("Error in Hex file on line 1: checksum error", e.Message);
        }
    }
}
