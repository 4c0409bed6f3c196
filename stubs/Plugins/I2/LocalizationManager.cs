// Stand-in of I2 Localization: languages and their terms read from Resources/I2Languages.json ({"Language": {"term": "text"}}).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;

        static Dictionary<string, Dictionary<string, string>> languages;
        static string currentLanguage;

        static Dictionary<string, Dictionary<string, string>> Languages
        {
            get
            {
                if (languages == null)
                {
                    var asset = Resources.Load<TextAsset>("I2Languages");
                    languages = asset != null ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text) : null;
                    if (languages == null || languages.Count == 0)
                    {
                        languages = new Dictionary<string, Dictionary<string, string>> { ["English"] = new Dictionary<string, string>() };
                    }
                    currentLanguage = languages.Keys.First();
                }
                return languages;
            }
        }

        // Setting a known language other than the current one re-localizes everything listening.
        public static string CurrentLanguage
        {
            get
            {
                return Languages != null ? currentLanguage : null;
            }
            set
            {
                if (value != CurrentLanguage && HasLanguage(value))
                {
                    currentLanguage = value;
                    OnLocalizeEvent?.Invoke();
                }
            }
        }

        /// <summary>
        /// The three flags are ignored and only an exact language name matches. In I2,
        /// AllowDiscartingRegion also accepts a name that differs only in its region.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return Language != null && Languages.ContainsKey(Language);
        }

        internal static string GetTranslation(string term)
        {
            return term != null && Languages[CurrentLanguage].TryGetValue(term, out var text) ? text : null;
        }
    }

    public static class ScriptLocalization
    {
        // A missing term answers the empty string: the game's LocalizationStrings.Get then falls back to the key.
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term) ?? string.Empty;
        }
    }
}
