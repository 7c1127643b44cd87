// Stand-in for TextMeshPro (TMPro: TMP_Text, TextMeshProUGUI, TMP_Dropdown): labels and a dropdown that keep their state.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic // not abstract here, so that a placeholder can fill a TMP_Text field
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        int _value;
        public int value { get => options.Count == 0 ? 0 : Mathf.Clamp(_value, 0, options.Count - 1); set => _value = value; }
        public void ClearOptions() { options.Clear(); _value = 0; }
        public void AddOptions(List<string> optionList) { foreach (string o in optionList) options.Add(new OptionData(o)); }
    }
}
