/*
 * Extends Range with two address tables that are filled as its lines are parsed. Each address in a
 * PT entry's span maps to that entry's value in ps, and PM entries fill pm the same way.
 */
using System;
using System.Collections;

namespace BumbleBee {
  public class Preserve : Range {
    public static readonly string[] descriptions = new String[] { "Oscillator Calibration", "Backup Oscillator Calibration", "Bandgap Calibration" };

    public const int PRESERVE_OSCCAL = 1;
    public const int PRESERVE_BACKUPOSCCAL = 2;
    public const int PRESERVE_BANDGAPCAL = 3;

    public SortedList ps, pm;

    public Preserve(string s) : base(s) { }

    /// <summary>
    /// Creates the two tables; AddExt writes into them, so they must exist before any extension is
    /// added.
    /// </summary>
    protected override void InitLists() {
      base.InitLists();
      ps = new SortedList();
      pm = new SortedList();
    }

    /// <summary>
    /// Writes extval to every address from start to end inclusive. For example, PT with start 5 and
    /// end 7 sets ps[5], ps[6] and ps[7], and a repeated address keeps the last value.
    /// </summary>
    protected override void AddExt(string extkey, int extval, int start, int end) {
      base.AddExt(extkey, extval, start, end);
      for(int c = start; c <= end; c++) {
        if(extkey.Equals("PT")) ps[c] = extval;
        if(extkey.Equals("PM")) pm[c] = extval;
      }
    }

    /// <summary>
    /// Returns the keys of ps in ascending order, because SortedList keeps its keys sorted.
    /// </summary>
    public int[] GetPreservedAddresses() {
      int[] addr = new int[ps.Keys.Count];
      for(int c = 0; c < ps.Keys.Count; c++) {
        addr[c] = (int)ps.GetKey(c);
      }
      return addr;
    }


    /// <summary>
    /// Type codes are 1-based, so 1 maps to descriptions[0]; 0, negatives and values above 3 give
    /// an empty string.
    /// </summary>
    public static string GetTypeDescription(int i) {
      if(i <= 0 || i > descriptions.Length) return "";
      return descriptions[i - 1];
    }

  }
}
