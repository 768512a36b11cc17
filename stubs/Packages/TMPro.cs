// Stand-in for the TextMesh Pro package (TMPro): text, input field and dropdown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Text with a font material that carries its outline colour.</summary>
    public class TMP_Text : Graphic
    {
        [SerializeField] private string textValue = "";
        [SerializeField] private Material fontMaterial;

        /// <summary>
        /// Setting text here only stores the string; TextMesh Pro also marks the text for a mesh
        /// rebuild.
        /// </summary>
        public string text { get => textValue; set => textValue = value; }

        public Material fontSharedMaterial
        {
            get => fontMaterial ??= new Material(Shader.Find("TextMeshPro/Distance Field"));
            set => fontMaterial = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : MonoBehaviour
    {
        [SerializeField] private string textValue = "";

        public string text { get => textValue; set => textValue = value; }
    }

    /// <summary>A list of options; setting a new selected index raises onValueChanged.</summary>
    public class TMP_Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private int selected;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => selected;
            set
            {
                value = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (selected == value)
                    return;
                selected = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
