// Stand-in for Unity's Application and SystemLanguage (UnityEngine can't be had here).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's SystemLanguage, this enum has no ChineseSimplified or ChineseTraditional
    /// members, so every Chinese culture gives Chinese.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown,
    }

    public static class Application
    {
        /// <summary>From CultureInfo.CurrentUICulture: the language's English name, or Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    return SystemLanguage.Chinese;
                }
                while (!culture.IsNeutralCulture && !Equals(culture.Parent, CultureInfo.InvariantCulture))
                {
                    culture = culture.Parent;
                }
                string name = culture.EnglishName.Split(' ', '(')[0];
                SystemLanguage language;
                return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
            }
        }
    }
}
