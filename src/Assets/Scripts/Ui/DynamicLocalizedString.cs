/*
 * Keeps Value in step with the current language for one key and category. The constructor looks
 * the key up once and then subscribes to LocalizationManager.OnLocalizeEvent; each event refreshes
 * Value, invokes onLocalizeEvent and then writes into the optional Text.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    public class DynamicLocalizedString
    {

        private string key;
        private string category;

        public string Value { get; set; }
        public delegate void OnLocalizeEventDynamicString();
        public OnLocalizeEventDynamicString onLocalizeEvent;

        private Text textField;

        /// <summary>
        /// this(str, cat) runs first, so the first lookup happens before textField is set; the Text
        /// only receives a value at the next localization event.
        /// </summary>
        public DynamicLocalizedString(Text txt, string str, string cat = "")
            : this(str, cat)
        {
            textField = txt;
        }
        public DynamicLocalizedString(string str, string cat = "")
        {
            key = str;
            category = cat;
            OnLocalizeEvent();
            LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
        }

        void OnLocalizeEvent()
        {
            Value = LocalizationStrings.Get(key, category);
            if (onLocalizeEvent != null) onLocalizeEvent.Invoke();
            UpdatetextFieldValue();
        }

        void UpdatetextFieldValue()
        {
            if (textField != null)
            {
                textField.text = Value;
            }
        }
    }
}
