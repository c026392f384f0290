/*
 * Keeps static flags for the active language and translates strings through I2 Localization. The
 * check method first clears the flags, then sets one language from the first match in this order:
 * English, Japanese, Chinese, French, Korean, and falls back to English otherwise. Translate
 * returns the input unchanged while English is active; otherwise it asks I2 for a term and falls
 * back to the input.
 */
using I2.Loc;
using UnityEngine;

namespace TalroDor.Internal.Localization
{
    public static class AALocalizationManager
    {
        private static string translation = "";
        public static bool isEnglishLanguage = false;
        public static bool isChinese = false;
        public static bool isJapanese = false;
        public static bool isFrench = false;
        public static bool isKorean = false;

        public static void CheckIfEnglishOrChineseOrJapanese()
        {
            // Resets every flag first so at most one non-English flag ends up true after the
            // checks.
            isEnglishLanguage = true;
            isChinese = false;
            isJapanese = false;
            isFrench = false;
            isKorean = false;

            // Matches either the I2 current language name or the device language; because English
            // is tested first, an English device wins even when I2 is set to Japanese.
            if (LocalizationManager.CurrentLanguage.ToLower().Contains("english") ||
                Application.systemLanguage == SystemLanguage.English)
            {
                isEnglishLanguage = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("japan") ||
                Application.systemLanguage == SystemLanguage.Japanese)
            {
                isEnglishLanguage = false;
                isJapanese = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("chine") ||
                LocalizationManager.CurrentLanguage.ToLower().Contains("Chinese") ||
                LocalizationManager.CurrentLanguage.ToLower().Contains("zh") ||
                Application.systemLanguage == SystemLanguage.Chinese)
            {
                isEnglishLanguage = false;
                isChinese = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("french") ||
                LocalizationManager.CurrentLanguage.ToLower().Contains("fr") ||
                Application.systemLanguage == SystemLanguage.French)
            {
                isEnglishLanguage = false;
                isFrench = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("korean") ||
                LocalizationManager.CurrentLanguage.ToLower().Contains("ko") ||
                Application.systemLanguage == SystemLanguage.Korean)
            {
                isEnglishLanguage = false;
                isKorean = true;
            }
            else
            {
                isEnglishLanguage = true;
            }
        }

        public static string Translate(string s)
        {
            // English skips the lookup entirely, so source strings are shown as written.
            if (isEnglishLanguage) return s;
            else
            {
                translation = "";
                // Falls back to the original string when I2 has no term for it.
                if (LocalizationManager.TryGetTranslation(s, out translation))
                {
                    return translation;
                }

                return s;
            }
        }
    }
}
