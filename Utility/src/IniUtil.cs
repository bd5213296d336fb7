/*
 * Reads and edits an ini file by loading all of its lines, finding the key in one scan with
 * FindKey, and, for SetValue, writing every line back. Both public methods hold one static lock
 * for the whole read-modify-write, so calls inside this process never interleave, even from
 * instances on different paths. Writes are UTF-8 without a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utility
{
    /// <summary>
    /// ini 文件读写 ([section] / key=value, names case-insensitive as on Windows), in managed code.
    /// </summary>
    public class IniUtil
    {
        /// <summary>
        /// Static, so it is shared by every instance whatever its path; it orders calls within this
        /// process only.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly string _path;

        public IniUtil(string path)
        {
            _path = path;
        }

        /// <summary>
        /// 读取值; "" when the file, section or key is missing.
        /// </summary>
        public string GetValue(string section, string key)
        {
            lock (_lock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key, out _);
                if (index < 0)
                {
                    return string.Empty;
                }
                string line = lines[index];
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>
        /// 写入值; creates the file, section or key as needed. A null value removes the key.
        /// </summary>
        public void SetValue(string section, string key, string value)
        {
            lock (_lock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key, out int sectionEnd);
                if (index >= 0)
                {
                    if (value == null)
                    {
                        // Removing a key leaves its section header in place, even when the section
                        // is then empty.
                        lines.RemoveAt(index);
                    }
                    else
                    {
                        // The line is rebuilt with the caller's spelling of the key and no spaces
                        // around '='; the value is written as given, unescaped.
                        lines[index] = key + "=" + value;
                    }
                }
                else if (value != null)
                {
                    if (sectionEnd < 0)
                    {
                        // A missing section is appended at the end of the file, and the key goes
                        // straight after its header.
                        lines.Add("[" + section + "]");
                        sectionEnd = lines.Count;
                    }
                    // sectionEnd comes after the section's last key line, so trailing blank lines
                    // and comments stay below the new key; for ["[A]", "x=1", "", "[B]"], y=2 is
                    // inserted at index 2.
                    lines.Insert(sectionEnd, key + "=" + value);
                }
                // The full path is resolved first so that a bare file name still yields a
                // directory.
                string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Runs on every call, so removing a missing key still writes the file.
                File.WriteAllLines(_path, lines, new UTF8Encoding(false));
            }
        }

        private List<string> ReadLines()
        {
            // A missing file reads as no lines: GetValue then returns "" and SetValue starts a new
            // file.
            return File.Exists(_path) ? new List<string>(File.ReadAllLines(_path, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// Index of the key's line, or -1; sectionEnd is the index after the section's last
        /// key line (-1 when the section is missing).
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A repeated header with the same name turns matching back on, so the first
                    // matching key is returned, but sectionEnd ends in the last copy of the
                    // section.
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                // Blank lines and ';' comments inside the section do not move sectionEnd.
                if (!inSection || line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                // Any other line in the section, with or without '=', counts as a key line for
                // sectionEnd.
                sectionEnd = i + 1;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
