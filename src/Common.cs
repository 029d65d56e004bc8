/*
 * Static conversion helpers: hex and decimal integers, sizes with K or M suffixes, doubles with a
 * fixed "." separator, and text escaped for Windows Forms labels.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Globalization;

namespace BumbleBee {
	public class Common {
		private static NumberFormatInfo GetNumberFormatInfo() {
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalSeparator = ".";
			return nfi;
		}

		public static int HexToDec(String hex) {
			return Int32.Parse(hex, NumberStyles.HexNumber);
		}

		/// <summary>
		/// Pads but never truncates: DecToHex(255, 4) gives "00FF", while DecToHex(0x12345, 2)
		/// gives "12345".
		/// </summary>
		public static String DecToHex(int nr, int w) {
			return nr.ToString("X").PadLeft(w, '0');
		}

		public static String DecToHex(int nr) {
			return DecToHex(nr, 2);
		}

		/// <summary>
		/// The suffix is stripped before the prefix test, so "0x10k" becomes "0X10" times 1024,
		/// which gives 16384.
		/// </summary>
		public static int GetSize(String i) {
			int f = 1;
			i = i.ToUpper().Trim();
			if(i.EndsWith("K")) {
				f = 1024;
				i = i.Substring(0, i.Length - 1);
			} else if(i.EndsWith("M")) {
				f = 1024 * 1024;
				i = i.Substring(0, i.Length - 1);
			}
			int v = 0;
			if(i.StartsWith("0X")) {
				v = Int32.Parse(i.Substring(2), NumberStyles.HexNumber);
			} else {
				v = Int32.Parse(i);
			}
			return v * f;
		}

		public static int GetNumber(String s) {
			s = s.Trim();
			if(s.ToLower().StartsWith("0x")) {
				return Int32.Parse(s.Substring(2), NumberStyles.HexNumber);
			} else {
				return Int32.Parse(s, NumberStyles.Integer);
			}
		}

		/// <summary>
		/// Windows Forms treats a single &amp; as a mnemonic marker, so each one is doubled to show
		/// it literally.
		/// </summary>
		public static String AmpFilter(String text) {
			String result = "";
			for(int i = 0; i < text.Length; i++) {
				char c = text[i];
				if(c == '&') result += "&&";
				else result += c;
			}
			return result;
		}

		/// <summary>
		/// The parse ignores the system culture, so "1.02" reads as 1.02 even where a comma is the
		/// usual separator.
		/// </summary>
		public static double GetDouble(String text) {
			NumberFormatInfo nfi = GetNumberFormatInfo();
			return Double.Parse(text, nfi);
		}
	}
}
