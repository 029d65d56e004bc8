/*
 * Holds key=value settings in a dictionary that readFile fills from the file at path and writeFile
 * writes back. The typed getters parse the stored text and the setters store their values as text.
 * readFile first clears what was held, so values set before it are lost.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BumbleBee {
  /// <summary>
  /// A file of key=value lines.
  /// </summary>
  public class IniFile {
    private string path;
    private Dictionary<string, string> values = new Dictionary<string, string>();

    public IniFile(string path) {
      this.path = path;
    }

    public void readFile() {
      values.Clear();
      foreach(string line in File.ReadAllLines(path)) {
        int idx = line.IndexOf('=');
        // The line is split at the first '=', so a value may itself contain '='. Lines with no
        // '=', or with '=' as the first character, are skipped. A key that appears twice keeps its
        // last value.
        if(idx > 0) values[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
      }
    }

    public void writeFile() {
      TextWriter tw = new StreamWriter(path);
      try {
        foreach(KeyValuePair<string, string> kv in values) tw.WriteLine(kv.Key + "=" + kv.Value);
      } finally {
        tw.Close();
      }
    }

    public int getIntValue(string key, int def) {
      return values.ContainsKey(key) ? Int32.Parse(values[key]) : def;
    }

    public bool getBooleanValue(string key, bool def) {
      return values.ContainsKey(key) ? Boolean.Parse(values[key]) : def;
    }

    /// <summary>
    /// The stored name is looked up in names and the value at the same index is returned.
    /// </summary>
    public int getConstIntValue(string key, int def, string[] names, int[] consts) {
      // An absent key, or stored text that is not in names, gives def. names and consts are
      // parallel: with names {"A","B"}, consts {4,7} and stored "B", the result is 7.
      int idx = values.ContainsKey(key) ? Array.IndexOf(names, values[key]) : -1;
      return idx < 0 ? def : consts[idx];
    }

    public void setIntValue(string key, int value) {
      values[key] = value.ToString();
    }

    public void setBooleanValue(string key, bool value) {
      values[key] = value.ToString();
    }

    public void setConstIntValue(string key, int value, string[] names, int[] consts) {
      // value must be in consts, since an index of -1 would make the names lookup throw.
      values[key] = names[Array.IndexOf(consts, value)];
    }
  }
}
