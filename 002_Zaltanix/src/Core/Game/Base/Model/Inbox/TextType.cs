/*
 * Gets display text for inbox titles and bodies in one of two ways, picked by the translate flag:
 * through the language tables by key, or from inline translations keyed by language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class TextType
    {
        public bool translate;

        public string key;
        public Dictionary<string, string> translations = new Dictionary<string, string>();

        public string GetText()
        {
            if (translate)
            {
                if (string.IsNullOrEmpty(key))
                {
                    Debug.Log("#InBox# The translation key of the title is empty or null, but the 'translate' field is set to true.");
                    return string.Empty;
                }

                string LANGUAGE_TAG = "MESSAGES";
                string KEY = key;
                // The key "SHOP/TITLE" looks up TITLE under tag SHOP, and a key without '/' keeps
                // the MESSAGES tag. For "A/B/C", only A and B are used.
                string[] keySplit = key.Split('/');
                if(keySplit.Length > 1)
                {
                    LANGUAGE_TAG = keySplit[0];
                    KEY = keySplit[1];
                }
                
                return Language.Get(KEY, LANGUAGE_TAG);
            }
            else
            {
                string text;
                // Inline text is keyed by the current language's ToString(). If that language has
                // no entry, the result is an empty string and there is no fallback language.
                return translations.TryGetValue(Language.CurrentLanguage().ToString(), out text) ? text : string.Empty;
            }
        }
    }
}
