/*
 * Maps the device's system language to a Localization language and points the shared DefaultFont
 * prefab's UIFont at a matching font through its replacement. English, Chinese and Japanese each
 * get their own font prefab, and any other language falls back to English with the English font.
 * It keeps no state of its own, so each call applies the choice again.
 */
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class LanguageManager
    {
        public static void SetGameLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    Localization.language = "English";

                    Resources.Load<GameObject>("Prefab/DefaultFont")
                        .GetComponent<UIFont>().replacement = Resources.Load<GameObject>("Prefab/EnglishFont").GetComponent<UIFont>();

                    break;
                case SystemLanguage.Chinese:
                    Localization.language = "Chinese";

                    Resources.Load<GameObject>("Prefab/DefaultFont")
                        .GetComponent<UIFont>().replacement = Resources.Load<GameObject>("Prefab/ChineseFont").GetComponent<UIFont>();

                    break;
                case SystemLanguage.Japanese:
                    Localization.language = "Japanese";

                    Resources.Load<GameObject>("Prefab/DefaultFont")
                        .GetComponent<UIFont>().replacement = Resources.Load<GameObject>("Prefab/JapaneseFont").GetComponent<UIFont>();

                    break;
                default:
                    Localization.language = "English";

                    Resources.Load<GameObject>("Prefab/DefaultFont")
                        .GetComponent<UIFont>().replacement = Resources.Load<GameObject>("Prefab/EnglishFont").GetComponent<UIFont>();
                    break;
            }
        }
    }
}
