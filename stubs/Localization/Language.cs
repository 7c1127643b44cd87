// Replacement for the localisation asset (global Language.Get(key, sheet), Language.CurrentLanguage(), LanguageCode): reads the strings
// from Resources/Languages.json ({ "EN": { "UI": { "KEY": "text" } } }); the language is PlayerPrefs "M2H_lastLanguage" when that file
// holds it, else the file's first one; a key missing from the sheet gives the key itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public enum LanguageCode { EN, ES, FR, DE, IT, PT, RU, JA, KO, ZH }

public static class Language
{
    static Dictionary<string, Dictionary<string, Dictionary<string, string>>> _languages;

    static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Languages
    {
        get
        {
            if (_languages == null)
            {
                var file = Resources.Load<TextAsset>("Languages");
                _languages = file != null
                    ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(file.text)
                    : new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            }
            return _languages;
        }
    }

    public static LanguageCode CurrentLanguage()
    {
        string chosen = PlayerPrefs.GetString("M2H_lastLanguage", "");
        string code = Languages.ContainsKey(chosen) ? chosen : Languages.Keys.FirstOrDefault();
        return Enum.TryParse(code, out LanguageCode language) ? language : LanguageCode.EN;
    }

    public static string Get(string key, string sheetTitle)
    {
        if (Languages.TryGetValue(CurrentLanguage().ToString(), out var sheets) && sheets.TryGetValue(sheetTitle, out var sheet) && key != null && sheet.TryGetValue(key, out var text))
            return text;
        return key;
    }
}
