// Stand-in for SmartLocalization's LanguageManager: loads Language.<code>.txt (Key=Value lines) from the
// Resources folder beside the program, and names languages through .NET's cultures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string englishName;
    }

    public class LanguageManager
    {
        private static LanguageManager instance;
        public string defaultLanguage = "en";
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance => instance ??= new LanguageManager();

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        private LanguageManager()
        {
            ChangeLanguage(defaultLanguage);
        }

        public void ChangeLanguage(string languageCode)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Language." + languageCode + ".txt");
            texts = File.ReadLines(path).Where(line => line.Contains('='))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1).Replace("\\n", "\n"));
            CurrentlyLoadedCulture = new SmartCultureInfo { englishName = CultureInfo.GetCultureInfo(languageCode).EnglishName };
        }

        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string value) ? value : null;
        }

        // The OS language (LANG) by its English name, as Unity's systemLanguage names it
        public string GetSystemLanguageEnglishName()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.IsNeutralCulture && culture != CultureInfo.InvariantCulture)
                culture = culture.Parent;
            return culture == CultureInfo.InvariantCulture ? "Unknown" : culture.EnglishName;
        }

        internal static void Unload()
        {
            instance = null;
        }
    }
}
