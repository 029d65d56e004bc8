/*
 * Keeps a sparse memory image as byte-address to byte-value pairs in a SortedList and converts it
 * to and from Intel HEX text, supporting data, end-of-file and extended linear address records.
 * Word accessors group addressBytes consecutive bytes per word, low byte first, so with
 * addressBytes 2, word 5 occupies bytes 10 and 11. addresses turns the byte keys into sorted
 * distinct word indices, the list BusTarget walks in Write and Verify. ToRTF renders the bytes as
 * a hex dump.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace BumbleBee
{
    public class HexImage
    {
        /// <summary>
        /// Keys are byte addresses; their sorted order lets SaveFile and ToRTF group consecutive
        /// bytes into lines.
        /// </summary>
        private SortedList data;
        /// <summary>
        /// Set by LoadFile; SaveFile and ReloadFile both use it, so it must be set first.
        /// </summary>
        public string filename;

        public HexImage()
        {
            data = new SortedList();
            filename = null;
        }

        public HexImage(string file) : this()
        {
            LoadFile(file);
        }

        public void ReloadFile()
        {
            LoadFile(filename);
        }

        /// <summary>
        /// Replaces the content with the records of file. Lines not starting with ':' are ignored,
        /// and a type 1 record ends parsing. If an exception is thrown, the bytes read so far stay
        /// in place, since data was cleared before reading.
        /// </summary>
        public void LoadFile(string file)
        {
            int baseAddr = 0;

            data.Clear();
            filename = file;
            TextReader tr = new StreamReader(file);
            try
            {
                string s = null;
                int lineNumber = 0;
                while ((s = tr.ReadLine()) != null)
                {
                    lineNumber++;
                    s = s.Trim();
                    // check if it is a valid hex line

                    if (s.StartsWith(":"))
                        // check line
                    {
                        // The shortest record is ':' plus count, address, type and checksum: 11
                        // characters.
                        if (s.Length < 11) throw new Exception("Error in Hex file on line " + lineNumber + ": incomplete line");
                        int l = Common.HexToDec(s.Substring(1, 2));
                        // Total length must be 2 * count + 11, so a count of 2 requires 15
                        // characters.
                        if (s.Length != 2 * l + 11) throw new Exception("Error in Hex file on line " + lineNumber + ": incorrect data length");
                        int a = Common.HexToDec(s.Substring(3, 4));
                        int t = Common.HexToDec(s.Substring(7, 2));
                        // The checksum starts with the count, both address bytes and the type;
                        // data bytes are added below.
                        int cs = l + (a & 0xff) + ((a & 0xff00) >> 8) + t;

                        if (t == 0) // data record
                        {
                            for (int i = 0; i < l; i++)
                            {
                                int d = Common.HexToDec(s.Substring(9 + i * 2, 2));
                                // baseAddr holds the upper 16 bits from the last type 4 record; a
                                // repeated address overwrites the earlier byte.
                                data[baseAddr + a + i] = d;
                                cs += d;
                            }
                        }
                        else if (t == 1) // end of records
                        {
                            if (l != 0) throw new Exception("Error in hex file on line " + lineNumber + ": end-of-file record should not contain data");
                            // break skips the checksum check for this record.
                            break;
                        }
                        else if (t == 4) // extended linear address
                        {
                            if (l != 2) throw new Exception("Error in hex file on line " + lineNumber + ": extended linear address record should contain two bytes of data");
                            baseAddr = Common.HexToDec(s.Substring(9, 4));
                            cs += (baseAddr & 0xff00) >> 8;
                            cs += baseAddr & 0xff;
                            // The shift happens after the bytes are added to the checksum; payload
                            // 0001, for example, gives base 0x10000.
                            baseAddr = baseAddr << 16;
                        }
                        else
                        {
                            throw new Exception("Error in hex file on line " + lineNumber + ": Record type 0x" + Common.DecToHex(t, 2) + " not supported");
                        }
                        int cs2 = Common.HexToDec(s.Substring(9 + l * 2, 2));

                        cs = cs % 256;
                        // Two's complement of the byte sum: a sum of 0x102 gives 0x02, then 0xFE.
                        cs = (256 - cs) % 256;

                        if (cs != cs2) throw new Exception("Error in Hex file on line " + lineNumber + ": checksum error");
                    }
                }
            }
            finally
            {	// this code will execute even after return has been called and/or exception thrown
                tr.Close();
            }
        }

        public SortedList GetInternalData()
        {
            return data;
        }

        /// <summary>
        /// Copies every byte of image into this one; where both hold an address, the other image's
        /// value wins.
        /// </summary>
        public void Add(HexImage image)
        {
            SortedList idata = image.GetInternalData();
            System.Collections.IList k = idata.GetKeyList();
            for (int i = 0; i < k.Count; i++)
            {
                int ki = (int)k[i];
                int val = (int)idata[ki];
                data[ki] = val;
            }
        }

        /// <summary>
        /// Builds a record from a hex string of whole bytes by appending its checksum: "00000001"
        /// sums to 1 and yields ":00000001FF".
        /// </summary>
        private string Hexline(string input)
        {
            int cs = 0;
            for (int i = 0; i < input.Length / 2; i++)
                cs += Common.HexToDec(input.Substring(i * 2, 2));

            cs = cs % 256;
            cs = (256 - cs) % 256;

            return ":" + input + Common.DecToHex(cs);
        }

        /// <summary>
        /// Builds a type 0 record of datacount bytes from dataline at the 16-bit startAddress; the
        /// type byte adds 0 to the checksum.
        /// </summary>
        private string Hexdata(int[] dataline, int datacount, int startAddress)
        {

            int cs = 0;

            string t = ":" + Common.DecToHex(datacount) + Common.DecToHex(startAddress, 4) + "00";

            cs += datacount;
            cs += (startAddress & 0xff00) >> 8;
            cs += startAddress & 0xff;

            for (int i = 0; i < datacount; i++)
            {
                cs += dataline[i];
                t += Common.DecToHex(dataline[i]);
            }
            cs = cs % 256;
            cs = (256 - cs) % 256;

            return t + Common.DecToHex(cs);
        }

        /// <summary>
        /// Writes the image to filename as Intel HEX: a base-0 address record first, then data
        /// lines of at most 16 consecutive bytes, a new type 4 record whenever a byte falls in a
        /// different 64K segment, and a closing end record. Example: keys 0 to 17 give a 16-byte
        /// line at 0000 and a 2-byte line at 0010.
        /// </summary>
        public void SaveFile()
        {
            // save the data into hex file
            int baseAddr = 0;
            int lineAddr = 0;
            int[] buffer = new int[16];
            int lpos = 0;
            int lastaddr = -1;
            TextWriter st = new StreamWriter(filename);
            try
            {
                st.WriteLine(Hexline("02000004" + Common.DecToHex(baseAddr >> 16, 4)));
                System.Collections.IEnumerator k = data.Keys.GetEnumerator();
                while (k.MoveNext())
                {
                    int addr = (int)k.Current;
                    int val = (int)data[addr];
                    // A line is flushed on an address gap, when 16 bytes are buffered or when the
                    // 64K segment changes; on the first key this flushes an empty line unless that
                    // key is 0.
                    if (addr - lastaddr > 1 || lpos == 16 || (addr & 0x0fff0000) != baseAddr)
                    {
                        st.WriteLine(Hexdata(buffer, lpos, lineAddr));
                        // Only the low 16 bits go into the line; the segment comes from the type 4
                        // record.
                        lineAddr = addr & 0xffff;
                        lpos = 0;
                    }
                    // The base record is written after the flush, so the flushed line belongs to
                    // the previous base; bits above 0x0FFF0000 are not tracked.
                    if ((addr & 0x0fff0000) != baseAddr)
                    {
                        baseAddr = addr & 0x0fff0000;
                        st.WriteLine(Hexline("02000004" + Common.DecToHex(baseAddr >> 16, 4)));
                    }
                    buffer[lpos++] = val;
                    lastaddr = addr;
                }
                if (lpos > 0)
                    st.WriteLine(Hexdata(buffer, lpos, lineAddr));

                st.WriteLine(Hexline("00000001"));
            }
            finally
            {
                st.Close();
            }
        }

        /// <summary>
        /// Builds an RTF hex dump. Each line starts in grey with the byte address and half of it,
        /// both at six digits, followed by up to 16 bytes; a gap in the keys starts a new line.
        /// </summary>
        public String ToRTF()
        {
            int pos = 0;
            // -10 means no line has been written yet: the first key starts a line, and no \par
            // precedes it.
            int lastaddr = -10;
            StringBuilder sb = new StringBuilder(data.Count * 5);
            sb.Append(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Courier New;}{\f1\fnil MS Sans Serif;}}");
            sb.Append(@"{\colortbl ;\red128\green128\blue128;\red0\green0\blue0;}");
            sb.Append(@"\viewkind4\uc1\pard\lang1043\f0\fs16");
            System.Collections.IEnumerator k = data.Keys.GetEnumerator();
            while (k.MoveNext())
            {
                int addr = (int)k.Current;
                int val = (int)data[addr];
                if (addr - lastaddr > 1 || pos == 16)
                {
                    if (lastaddr > -10)
                        sb.Append(@"\par");
                    sb.Append(@"\cf1 ");
                    sb.Append(Common.DecToHex(addr, 6) + " " + Common.DecToHex(addr / 2, 6));
                    sb.Append(@"\cf0 ");
                    pos = 0;
                }
                sb.Append(' ');
                sb.Append(Common.DecToHex(val));
                pos++;
                lastaddr = addr;
            }
            sb.Append('}');
            return sb.ToString();
        }

        public void Set(int address, int value)
        {
            if (data[address] == null)
                data.Add(address, value);
            else
                data[address] = value;
        }

        /// <summary>
        /// Splits value into addressBytes bytes, low byte first: 0x1234 at word 5 with 2 bytes sets
        /// byte 10 to 0x34 and byte 11 to 0x12. Anything above addressBytes bytes is dropped.
        /// </summary>
        public void SetW(int address, int addressBytes, int value)
        {
            for (int i = 0; i < addressBytes; i++)
            {
                data[address * addressBytes + i] = value % 256;
                value = value / 256;
            }
        }

        public int Get(int address, int def)
        {
            object n = data[address];
            if (n == null)
                return def;
            else
                return (int)n;
        }

        public int Get(int address)
        {
            return Get(address, 0);
        }

        /// <summary>
        /// Rebuilds a word from its top byte down. If any byte is missing, the whole result is def,
        /// not a partial value; bytes 0x34 at 10 and 0x12 at 11 give 0x1234 for word 5.
        /// </summary>
        public int GetW(int address, int addressBytes, int def)
        {
            int ret = 0;
            for (int i = addressBytes - 1; i >= 0; i--)
            {
                object n = data[address * addressBytes + i];
                if (n == null)
                    return def;
                ret = ret * 256 + (int)n;
            }
            return ret;
        }

        public int GetW(int address, int addressBytes)
        {
            return GetW(address, addressBytes, 0);
        }

        public void Erase(int address)
        {
            if (data[address] != null)
                data.Remove(address);
        }

        /// <summary>
        /// Removing an absent key does nothing in a SortedList, so erasing a partial word raises no
        /// error.
        /// </summary>
        public void EraseW(int address, int addressBytes)
        {
            for (int i = 0; i < addressBytes; i++)
            {
                int j = address * addressBytes + i;
                data.Remove(j);
            }
        }

        public bool Has(int address)
        {
            return (data[address] != null);
        }

        /// <summary>
        /// True only when every byte of the word is present; a word with one of its two bytes
        /// counts as absent.
        /// </summary>
        public bool HasW(int address, int addressBytes)
        {
            bool hasAll = true;
            for (int i = 0; i < addressBytes; i++)
                if (data[address * addressBytes + i] == null)
                    hasAll = false;
            return hasAll;
        }

        public void Clear()
        {
            data.Clear();
        }

        public bool HasData()
        {
            return data.Count > 0;
        }

        /// <summary>
        /// Maps each byte key to its word index (key / addressBytes) and builds a sorted list
        /// without duplicates by insertion. With addressBytes 2, keys 10, 11 and 14 give [5, 7].
        /// </summary>
        public ArrayList addresses(int addressBytes)
        {
            // Sorted and rearranged
            System.Collections.IList k = data.GetKeyList();
            ArrayList add = new ArrayList();
            for (int i = 0; i < k.Count; i++)
            {
                int w = (int)k[i] / addressBytes;
                bool exists = false;
                for (int j = 0; j < add.Count; j++)
                {
                    int w1 = (int)add[j];
                    if (w < w1)
                    {
                        add.Insert(j, w);
                        exists = true;
                        break;
                    }
                    else if (w == w1)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                    add.Add(w);
            }
            return add;
        }
    }
}
