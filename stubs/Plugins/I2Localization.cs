// Stand-in for I2 Localization (I2.Loc, a localisation plug-in, not available here): the current
// language (the phone's, Application.systemLanguage, as the plug-in takes it at start),
// translations from a table the start program or a test fills, and the case helpers.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly Dictionary<(string language, string term), string> translations = new Dictionary<(string, string), string>();

        static string currentLanguage;

        /// <summary>The phone's language until the game sets another.</summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage ?? Application.systemLanguage.ToString(); }
            set { currentLanguage = value; }
        }

        static LocalizationManager()
        {
            EngineLoop.onReset += () =>
            {
                currentLanguage = null;
                translations.Clear();
            };
        }

        /// <summary>Not a Unity API: gives a term its translation in a language (what the plug-in's language sources hold).</summary>
        public static void AddTranslation(string language, string term, string translation)
        {
            translations[(language, term)] = translation;
        }

        /// <summary>The term's translation in the current language; false when there is none.</summary>
        public static bool TryGetTranslation(string term, out string translation)
        {
            return translations.TryGetValue((CurrentLanguage, term), out translation);
        }
    }

    /// <summary>The plug-in's component that localises a label; only its enum is used here.</summary>
    public class Localize : MonoBehaviour
    {
        public enum TermModification { DontModify, ToUpper, ToLower, ToUpperFirst, ToTitle }
    }

    public static class GoogleTranslation
    {
        /// <summary>The first letter upper case, the rest lower case: "hELLO world" gives "Hello world".</summary>
        public static string UppercaseFirst(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            char[] chars = s.ToLowerInvariant().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (!char.IsLetter(chars[i])) continue;
                chars[i] = char.ToUpperInvariant(chars[i]);
                break;
            }
            return new string(chars);
        }

        /// <summary>Each word's first letter upper case, the rest lower case: "hELLO world" gives "Hello World".</summary>
        public static string TitleCase(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLowerInvariant());
        }
    }
}
