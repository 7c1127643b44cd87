using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    public interface IColorLibrary
    {
        Color GetAssociatedColor(string colorName);
    }

    // The UI colours by name, read from the table Resources/ColorLibrary (a JSON object of "#RRGGBB[AA]" values).
    public class ColorLibrary : MonoBehaviour, IColorLibrary
    {
        public string tableName = "ColorLibrary";

        private Dictionary<string, string> _colors;

        public Color GetAssociatedColor(string colorName)
        {
            if (_colors == null)
            {
                TextAsset table = Resources.Load<TextAsset>(tableName);
                _colors = table != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(table.text) : new Dictionary<string, string>();
            }

            string hex;
            if (colorName == null || !_colors.TryGetValue(colorName, out hex))
            {
                Debug.LogWarning("#ColorLibrary# No color named " + colorName);
                return Color.white;
            }

            return new Color(Channel(hex, 0), Channel(hex, 1), Channel(hex, 2), hex.Length > 7 ? Channel(hex, 3) : 1f);
        }

        private static float Channel(string hex, int index)
        {
            return int.Parse(hex.Substring(1 + index * 2, 2), NumberStyles.HexNumber) / 255f;
        }
    }
}
