/*
 * Keeps a most-recent-first list of up to five file paths. The list is loaded from recent.ini in
 * the application folder on construction and saved only when WriteRUF is called. Read and write
 * errors are ignored.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace BumbleBee {
	public class RecentlyUsedFiles {
        ArrayList usedFiles;

		public RecentlyUsedFiles() {
			usedFiles = new ArrayList();
			ReadRUF();
		}

		private void ReadRUF() {
			usedFiles.Clear();
			try {
				TextReader tr;
				tr = new StreamReader(Application.StartupPath + "/recent.ini");
				String line = "";
				while((line = tr.ReadLine()) != null) {
					usedFiles.Add(line);
				}
				tr.Close();
			} catch { }
		}

		public void WriteRUF() {
			int amount = 5;
			try {
				TextWriter tw;
				tw = new StreamWriter(Application.StartupPath + "/recent.ini");
				for(int i = 0; i < usedFiles.Count && i < amount; i++) {
					String text = (String)usedFiles[i];
					tw.WriteLine(text);
				}
				tw.Close();
			} catch { }
		}

		/// <summary>
		/// Moving an existing entry to the front prevents duplicates: [a,b,c,d,e] plus "c" gives
		/// [c,a,b,d,e], and then adding "f" gives [f,c,a,b,d] once the sixth entry is dropped.
		/// </summary>
		public void AddFile(String file) {
			int amount = 5; // not more than 5
			int pos = usedFiles.IndexOf(file);
			if(pos > -1) {
				usedFiles.RemoveAt(pos);
			}
			usedFiles.Insert(0, file);
			if(usedFiles.Count > amount) { // remove over max
				for(int i = usedFiles.Count - 1; i > amount - 1; i--) {
					usedFiles.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Returns the live list, so a caller's changes affect what WriteRUF saves.
		/// </summary>
		public ArrayList GetRUF() {
			return usedFiles;
		}

		public String GetRUF(int nr) {
			return (String)usedFiles[nr];
		}
	}
}
