using System.Collections.Generic;
using UnityEngine;

namespace SyreVik.Util
{
    /// <summary>
    /// Reads tab-separated tables shipped as text assets in Resources.
    /// </summary>
    public static class FileReader
    {
        /// <summary>
        /// Rows of cells of Resources/&lt;name&gt;.txt; the first line is a header and is skipped, as
        /// are blank lines. A missing file logs an error and gives no rows.
        /// </summary>
        public static List<List<string>> GetDataFromFile(string name)
        {
            List<List<string>> rows = new List<List<string>>();
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset == null)
            {
                WelviraLog.LogError("File not found: " + name);
                return rows;
            }

            string[] lines = asset.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                rows.Add(new List<string>(line.Split('\t')));
            }
            return rows;
        }
    }
}
