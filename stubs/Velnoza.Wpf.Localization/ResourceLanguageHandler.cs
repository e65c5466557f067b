// Stand-in for the localization library that the program calls as Velnoza.Wpf.Localization (and as
// Piigab.Wpf.Localization: one library, one state), which no package registry serves. Only the called
// members. Each language is a text file in the folder Languages beside the exe, named after the
// language ("English (English).txt"), one "<id>=<text>" a line; other lines are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Velnoza.Wpf.Localization
{
    public static class ResourceLanguageHandler
    {
        private static readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
        private static List<string> availableLanguages = new List<string>();
        private static Dictionary<int, string> texts = new Dictionary<int, string>();
        private static string currentLanguage = "";

        public static string DefaultLanguageName
        {
            get { return "English (English)"; }
        }

        public static List<string> AvailableLanguages
        {
            get { return availableLanguages; }
        }

        /// <summary>
        /// Lists the language files and loads the given language, or the default one when the given
        /// one has no file.
        /// </summary>
        public static void InitLanguageHandler(string language)
        {
            availableLanguages = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToList()
                : new List<string>();
            SetLanguage(availableLanguages.Contains(language) ? language : DefaultLanguageName);
        }

        /// <summary>
        /// Loads the texts of the language; a language without a file leaves the current one.
        /// </summary>
        public static void SetLanguage(string language)
        {
            string file = Path.Combine(folder, language + ".txt");
            if (!File.Exists(file))
                return;
            Dictionary<int, string> read = new Dictionary<int, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int separator = line.IndexOf('=');
                int id;
                if (separator > 0 && int.TryParse(line.Substring(0, separator), out id))
                    read[id] = line.Substring(separator + 1);
            }
            texts = read;
            currentLanguage = language;
        }

        public static string getCurrentLanguage()
        {
            return currentLanguage;
        }

        /// <summary>
        /// The text of the id in the current language; an id without a text shows as "#id".
        /// </summary>
        public static string getValue(int id)
        {
            string text;
            return texts.TryGetValue(id, out text) ? text : "#" + id;
        }
    }

    /// <summary>
    /// The language name the program keeps and saves; setting it loads nothing.
    /// </summary>
    public static class CultureManager
    {
        private static string currentLanguageName = "";

        public static string CurrentLanguageName
        {
            get { return currentLanguageName; }
            set { currentLanguageName = value; }
        }
    }
}
