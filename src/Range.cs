/*
 * Builds a set of address parts from a size, one start/end pair, or text. It tracks the lowest
 * start, the highest end and the summed size. It also keeps per-part masks and relocations, which
 * ApplyMask and RelocatedAddress look up by address.
 */
using System;
using System.Collections;

namespace BumbleBee {
  /// <summary>
  /// A set of addresses, given as parts separated by commas: an address or start-end, each
  /// followed by KEY=value words that apply to that part (MASK=value, RELOCATE=address).
  /// </summary>
  public class Range {
    public int rstart, rend, rsize, rbase;
    public bool relocated, masked;

    /// <summary>
    /// parts, masks and relocations hold int[] { start, end } and int[] { start, end, value }.
    /// </summary>
    private ArrayList parts, masks, relocations;

    public Range(int size) {
      InitLists();
      if(size > 0) AddPart(0, size - 1);
    }

    public Range(int rbase, int rstart, int rend) {
      InitLists();
      this.rbase = rbase;
      AddPart(rstart, rend);
    }

    public Range(string text) {
      InitLists();
      Add(text);
    }

    protected virtual void InitLists() {
      parts = new ArrayList();
      masks = new ArrayList();
      relocations = new ArrayList();
      // rend starts at -1, so an empty range has rend -1 and rsize 0. This is a virtual call made
      // from the constructors, so an override runs before the subclass constructor body.
      rend = -1;
    }

    public void Add(string text) {
      foreach(string part in text.Split(',')) {
        string[] words = part.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if(words.Length == 0) continue;
        string[] bounds = words[0].Split('-');
        int start = Common.GetSize(bounds[0]);
        int end = bounds.Length > 1 ? Common.GetSize(bounds[1]) : start;
        AddPart(start, end);
        for(int w = 1; w < words.Length; w++) {
          int idx = words[w].IndexOf('=');
          // Every word after the bounds must contain '='. The key is upper-cased, so mask= also
          // works, and the value applies to this part's start and end.
          AddExt(words[w].Substring(0, idx).Trim().ToUpper(), Common.GetSize(words[w].Substring(idx + 1)), start, end);
        }
      }
    }

    private void AddPart(int start, int end) {
      if(parts.Count == 0 || start < rstart) rstart = start;
      if(end > rend) rend = end;
      parts.Add(new int[] { start, end });
      // Overlapping parts are counted twice: 0-3 and 2-5 give rsize 8, though they cover only 6
      // addresses.
      rsize += end - start + 1;
    }

    protected virtual void AddExt(string key, int value, int start, int end) {
      if(key.Equals("MASK")) {
        masked = true;
        masks.Add(new int[] { start, end, value });
      } else if(key.Equals("RELOCATE")) {
        relocated = true;
        relocations.Add(new int[] { start, end, value });
      }
    }

    public ArrayList RangeContent() {
      return RangeContent(false);
    }

    public ArrayList RangeContent(bool descending) {
      ArrayList content = new ArrayList();
      foreach(int[] p in parts) {
        for(int a = p[0]; a <= p[1]; a++) content.Add(a);
      }
      // Addresses come out sorted rather than in part order, and an address in two parts appears
      // twice. For example, parts 5-6 and 1-2 give 1,2,5,6.
      content.Sort();
      if(descending) content.Reverse();
      return content;
    }

    public int ApplyMask(int addr, int data) {
      foreach(int[] m in masks) {
        if(addr >= m[0] && addr <= m[1]) return data & m[2];
      }
      return data;
    }

    public int RelocatedAddress(int addr) {
      foreach(int[] r in relocations) {
        // The first relocation whose part holds addr wins. For example, part 16-31 relocated to
        // 256 maps 18 to 256 + 18 - 16 = 258.
        if(addr >= r[0] && addr <= r[1]) return r[2] + addr - r[0];
      }
      return addr;
    }
  }
}
