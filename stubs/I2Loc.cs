// Stand-in for I2 Localization (I2.Loc): reads the game's term file, Resources/Terms.json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;
        public static string GetTermTranslation(string term) =>
            (terms ??= JsonSerializer.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Terms").text)).GetValueOrDefault(term);
    }
}
