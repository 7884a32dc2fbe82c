using System.Collections.Generic;
using SyreVik.Util;
using UnityEngine;

namespace SyreVik.Localization
{
    /// <summary>
    /// Key -> text table from Resources/Localization.txt (rows: KEY, English, Chinese (Traditional)),
    /// with one current language kept in memory.
    /// </summary>
    public class WelviraLocalization
    {
        private static WelviraLocalization sInstance;

        public static WelviraLocalization instance
        {
            get { return sInstance ?? (sInstance = new WelviraLocalization()); }
        }

        private const int LanguageCount = 2;

        private Dictionary<string, List<string>> mTable = new Dictionary<string, List<string>>();

        private int mLanguage;

        private WelviraLocalization()
        {
            foreach (List<string> row in FileReader.GetDataFromFile("Localization"))
            {
                mTable[row[0]] = row;
            }
        }

        /// <summary>
        /// The key's text in the current language; the key itself, with a warning, when missing.
        /// </summary>
        public static string Localize(string key)
        {
            List<string> row;
            if (instance.mTable.TryGetValue(key, out row) && row.Count > instance.mLanguage + 1)
            {
                return row[instance.mLanguage + 1];
            }
            Debug.LogWarning("Localization key not found: " + key);
            return key;
        }

        /// <summary>
        /// Switches to the next language, back to the first after the last.
        /// </summary>
        public void ChangeToNextLanguage()
        {
            mLanguage = (mLanguage + 1) % LanguageCount;
        }
    }
}
