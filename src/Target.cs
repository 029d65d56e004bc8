/*
 * Describes programmable devices and builds a shared static list of them from .btd text files in
 * the application's startup folder. LoadTargetDefinitions reads KEY=value lines and turns region
 * keys into Range objects. Each following line without a key goes to the region opened last. Files
 * with a name and format version 4 or higher become Target instances. The constructor derives
 * transfer parameters from the instruction width and the algorithm. The lookup methods search only
 * that list, so they find nothing until loading has run.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace BumbleBee {
  public class Target {

    /// <summary>
    /// The position in this array is the ALG_ constant value, because an ALGORITHM name is mapped
    /// to its index here; order must match the constants below.
    /// </summary>
    public static readonly string[] algNames = new string[] { "PIC16", "PIC16A", "PIC16B", "PIC18", "PIC16C", "PIC16D", "PIC16E", "PIC16F", "PIC12", "PIC16G", "PIC18A" };

    public const int ISBITS_12 = 0;
    public const int ISBITS_14 = 1;
    public const int ISBITS_16 = 2;

    public const int ALG_PIC16 = 0;
    public const int ALG_PIC16A = 1;
    public const int ALG_PIC16B = 2;
    public const int ALG_PIC18 = 3;
    public const int ALG_PIC16C = 4;
    public const int ALG_PIC16D = 5;
    public const int ALG_PIC16E = 6;
    public const int ALG_PIC16F = 7;
    public const int ALG_PIC12 = 8;
    public const int ALG_PIC16G = 9;
    public const int ALG_PIC18A = 10;
    /// <summary>
    /// These aliases give second names to existing algorithm codes and add no new values.
    /// </summary>
    public const int ALG_12bit = ALG_PIC12;
    public const int ALG_16bit_core = ALG_PIC18;
    public const int ALG_16bit_core2 = ALG_PIC18A;
    public const int ALG_14_12bit = ALG_PIC16;
    public const int ALG_14_14bit = ALG_PIC16A;
    public const int ALG_14_16bit = ALG_PIC16B;
    public const int ALG_16bit = ALG_PIC16C;
    public const int ALG_18bit = ALG_PIC16D;
    public const int ALG_HCS360 = ALG_PIC16E;
    public const int ALG_HCS410 = ALG_PIC16F;
    public const int ALG_HCS362 = ALG_PIC16G;

    /// <summary>
    /// Indexed by the REG_ constants, as is a Target's ranges array.
    /// </summary>
    public static readonly string[] regionNames = new String[] { "Code", "Data", "User ID", "Device ID", "Configuration" };

    public const int REG_CODE = 0;
    public const int REG_DATA = 1;
    public const int REG_USERID = 2;
    public const int REG_DEVID = 3;
    public const int REG_CONFIG = 4;

    /// <summary>
    /// Region subsets tested with regionInRegions: progRegions leaves out Device ID, and
    /// codeRegions also leaves out Data.
    /// </summary>
    public static readonly int[] allRegions = new int[] { REG_CODE, REG_DATA, REG_USERID, REG_DEVID, REG_CONFIG };
    public static readonly int[] progRegions = new int[] { REG_CODE, REG_DATA, REG_USERID, REG_CONFIG };
    public static readonly int[] codeRegions = new int[] { REG_CODE, REG_USERID, REG_CONFIG };

    public readonly string name;
    public readonly int id;
    /// <summary>
    /// GetPicByCode ANDs a read device code with idmask and compares the result to id.
    /// </summary>
    public readonly int idmask;
    public readonly int revmask;
    public readonly int algorithm;
    public int isbits;
    // instruction width: ISBITS_12, ISBITS_14 or ISBITS_16

    public Range[] ranges;

    public readonly int addressBytes; // number of bytes for address cycles

    public readonly int writeCluster; // instructions (reg file) per cluster (lumped write)
    public readonly int writeBlock; // bytes per block (host transfer)
    public readonly int factor; // 16 bits * factor = real device words

    public Preserve preserve;

    /// <summary>
    /// ranges must hold five entries indexed by the REG_ constants, since GetRegion and inRegion
    /// index it directly.
    /// </summary>
    public Target(string name, int algorithm, int isbits, int id, int idmask, int revmask, Range[] ranges, Preserve preserve) {
      this.name = name;
      this.algorithm = algorithm;
      this.isbits = isbits;
      this.id = id;
      this.idmask = idmask;
      this.revmask = revmask;
      this.ranges = ranges;

      // These defaults apply to 12- and 14-bit parts. A 16-bit width overrides cluster, factor and
      // address bytes, while PIC16D and PIC16F only widen the cluster to 4. writeBlock stays 8 in
      // every case.
      this.addressBytes = 2;
      this.factor = 65536;
      this.writeCluster = 1;
      this.writeBlock = 8;
      if(isbits == ISBITS_16) {
        this.writeCluster = 8;
        this.factor = 256;
        this.addressBytes = 1;
      } else if(algorithm == ALG_PIC16D || algorithm == ALG_PIC16F) {
        this.writeCluster = 4;
      }

      this.preserve = preserve;
    }


    public string GetName() { return name; }
    public int GetAlgorithm() { return algorithm; }
    public Range GetRegion(int reg) { return ranges[reg]; }

    /// <summary>
    /// Both bounds are inclusive: with rstart 0x2100 and rend 0x217F, both 0x2100 and 0x217F count
    /// as inside.
    /// </summary>
    public bool inRegion(int reg, int address) {
    	if(address < ranges[reg].rstart)
    		return false;
    	if(address > ranges[reg].rend)
    		return false;
    	return true;
    }

    //---------------------------------------------

    private static ArrayList pics = new ArrayList();

    /// <summary>
    /// Linear membership test; an empty array gives false.
    /// </summary>
    public static bool regionInRegions(int[] regions, int region) {
      for(int c = 0; c < regions.Length; c++) {
        if(regions[c] == region) return true;
      }
      return false;
    }

    /// <summary>
    /// Each file is parsed separately. Any exception inside the try is logged with the file name
    /// and skips only that file, so one bad definition does not stop the others from loading.
    /// </summary>
    public static void LoadTargetDefinitions() {
      string[] files = Directory.GetFiles(Application.StartupPath, "*.btd");

      for(int c = 0; c < files.Length; c++) {
        TextReader reader = null;
        try {
          // One slot per REG_ constant; slots still null after parsing are checked below.
          Range[] ranges = new Range[5] { null, null, null, null, null };
          Preserve preserve = null;
          Range curreg = null;

          string name = null;
          int vers = 0; // file format version

          // physical characteristics
          int algorithm = -1;
          int isbits = -1; // isbits
          int id = 0;
          // The default mask is 0x7FFF, used when DEVICEID has no second field.
          int idmask = short.MaxValue;
          int revmask = 0;

          // The reader is closed in finally, whether the file loads or not.
          reader = new StreamReader(files[c]);
          string str;
          int linecount = 0;
          while((str = reader.ReadLine()) != null) {
            linecount++;
            // idx > 0 requires a non-empty key before '='. A line without '=' or starting with it
            // is treated as a range line for the current region.
            int idx = str.IndexOf('=');
            if(idx > 0) {
              string key = str.Substring(0, idx).Trim().ToUpper();
              string val = str.Substring(idx + 1).Trim();
              if(key.Equals("NAME")) {
                name = val;
              } else if(key.Equals("VERSION")) {
                try {
                  vers = int.Parse(val.ToUpper().Trim());
                } catch {
                  // keep the previous version
                }
              } else if(key.Equals("ALGORITHM")) {
                string algname = val.ToUpper().Trim();
                // algorithm stays -1 when no name matches, which triggers the exception below.
                for(int ae = 0; ae < algNames.Length; ae++) {
                  if(algNames[ae].Equals(algname)) {
                    algorithm = ae;
                  }
                }

                if(algorithm < 0) throw new Exception("Unknown algorithm: " + val + " in file " + files[c] + " on line " + linecount);

                if(algorithm == ALG_PIC12) {
                  isbits = ISBITS_12; // 12bit
                } else if(algorithm == ALG_PIC16 || algorithm == ALG_PIC16A
                    || algorithm == ALG_PIC16B || algorithm == ALG_PIC16C
                    || algorithm == ALG_PIC16D || algorithm == ALG_PIC16E
                    || algorithm == ALG_PIC16F || algorithm == ALG_PIC16G) {
                  isbits = ISBITS_14; // 14bits

                } else if(algorithm == ALG_PIC18 || algorithm == ALG_PIC18A) {
                  isbits = ISBITS_16; // 16bits
                }

                // The Device ID region is fixed by width. 12-bit parts get none here and receive
                // an empty Range(0) after parsing.
                if(isbits == ISBITS_14) {
                  ranges[REG_DEVID] = new Range(0x2000, 0x2000 + 6, 0x2000 + 6);
                } else if(isbits == ISBITS_16) {
                  ranges[REG_DEVID] = new Range(0x0000, 0x3FFFFE, 0x3FFFFF);
                }


              } else if(key.Equals("CODE")) {
                ranges[REG_CODE] = new Range(Common.GetSize(val));
                curreg = ranges[REG_CODE];
              } else if(key.Equals("DATA")) {
                // DATA placement depends on isbits, so ALGORITHM must come before DATA; 12-bit
                // parts also read the code size, so CODE must come first. For example, 128 bytes
                // on a 14-bit part span 0x2100 to 0x217F.
                int dsz = Common.GetSize(val);
                if(isbits == ISBITS_14) { // 14bits
                  ranges[REG_DATA] = new Range(0x2100, 0x2100, 0x2100 + dsz - 1);
                } else if(isbits == ISBITS_16) { // 16bits
                  ranges[REG_DATA] = new Range(0xF00000, 0xF00000, 0xF00000 + dsz - 1);
                } else if(isbits == ISBITS_12) { // 12 bits
                  ranges[REG_DATA] = new Range(ranges[REG_CODE].rsize, ranges[REG_CODE].rsize, ranges[REG_CODE].rsize + dsz - 1);
                }
                curreg = ranges[REG_DATA];
              } else if(key.Equals("USERID")) {
                ranges[REG_USERID] = new Range(val);
                curreg = ranges[REG_USERID];
              } else if(key.Equals("DEVICEID")) {
                // Comma-separated id, optional idmask and optional revmask; fields left out keep
                // their defaults.
                string[] bts = val.Split(',');
                id = Common.GetSize(bts[0]);
                if(bts.Length > 1) {
                  idmask = Common.GetSize(bts[1]);
                }
                if(bts.Length > 2) {
                  revmask = Common.GetSize(bts[2]);
                }
              } else if(key.Equals("CONFIGURATION")) {
                ranges[REG_CONFIG] = new Range(val);
                // rbase is 0x2000 for 14-bit parts, the region's own start for 12-bit parts, and 0
                // otherwise, which includes 16-bit parts.
                int rbase = 0;
                if(isbits == ISBITS_14) {
                  rbase = 0x2000;
                } else if(isbits == ISBITS_12) {
                  rbase = ranges[REG_CONFIG].rstart;
                }
                ranges[REG_CONFIG].rbase = rbase;
                curreg = ranges[REG_CONFIG];
              } else if(key.Equals("PRESERVE")) {
                preserve = new Preserve(val);
                curreg = preserve;
              }
            } else {
              // A keyless line before any region or PRESERVE line aborts the whole file.
              string str2 = str.Trim();
              if(curreg != null) {
                curreg.Add(str2);
              } else {
                throw new Exception("Cannot add range because the region is unknown in file " + files[c] + " on line " + linecount);
              }
            }
          }

          // Files without NAME or with a version below 4 are skipped without an error. Code and
          // Configuration are required, while a missing Data, User ID or Device ID becomes an
          // empty range.
          if(name != null && vers >= 4) {
            for(int c2 = 0; c2 < ranges.Length; c2++) {
              if(ranges[c2] == null) {
                if(c2 == REG_CODE) {
                  throw new Exception("Code region not defined");
                } else if(c2 == REG_CONFIG) {
                  throw new Exception("Configuration region not defined");
                } else if(c2 == REG_DATA || c2 == REG_USERID || c2 == REG_DEVID) {
                  ranges[c2] = new Range(0);
                }
              }
            }
            Target pic = new Target(name, algorithm, isbits, id, idmask, revmask, ranges, preserve);
            pics.Add(pic);
          }
        } catch(Exception e) {
          Log.write("Error loading device definition " + files[c]);
          Log.error(e);
        } finally {
          if(reader != null) reader.Close();
        }
      }
      // The count includes targets from earlier calls, because pics is not cleared here.
      Log.write("Loaded " + pics.Count + " device definitions");
    }

    public static Target GetPicByName(string pname) {
      for(int c = 0; c < pics.Count; c++) {
        Target p = (Target)pics[c];
        // Case-insensitive; when names repeat, the first one loaded wins.
        if(p.GetName().Equals(pname, StringComparison.OrdinalIgnoreCase)) {
          return p;
        }
      }
      return null;
    }

    /// <summary>
    /// Targets with id 0 never match, and pic18s limits the search to 16-bit parts, or else to
    /// other widths. For example, code 0x1234 with idmask 0x3FE0 gives 0x1220, which matches a part
    /// whose id is 0x1220.
    /// </summary>
    public static Target GetPicByCode(int code, bool pic18s) {
      for(int c = 0; c < pics.Count; c++) {
        Target p = (Target)pics[c];
        if(p.id != 0) {
          if(pic18s) {
            if(p.isbits == ISBITS_16 && ((code & p.idmask) == p.id)) {
              return p;
            }
          } else {
            if(p.isbits != ISBITS_16 && ((code & p.idmask) == p.id)) {
              return p;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Names come in load order, one for each loaded definition.
    /// </summary>
    public static string[] GetTargetNames() {
      string[] names = new string[pics.Count];
      for(int c = 0; c < pics.Count; c++) {
        names[c] = ((Target)pics[c]).name;
      }
      return names;
    }
  }
}
