/*
 * Shows one objective row: the constructor instantiates the UI/TwitchObjective prefab under a
 * parent, writes a numbered localized title and hides the checkmark. SetChecked toggles the
 * checkmark, and SetActive recolours checkmark, border and title between the active and inactive
 * colours; both return early when the state is unchanged. Destruct resets both flags and destroys
 * the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.TwitchScreen
{
    public class TwitchObjective : MonoBehaviour
    {
        private GameObject _clip;
        private GameObject _parent;

        private Image _checkmark;
        private Image _border;
        private Text _title;

        public string ObjectiveTitle;
        public bool IsChecked { get; private set; }
        public bool IsActive { get; private set; }

        /// <summary>
        /// Colours for the active and inactive states, applied to checkmark, border and title
        /// together.
        /// </summary>
        private Color _activeClr = new Color(199f/255, 0, 1);
        private Color _unactiveClr = new Color(102f/255, 83f/255, 127f/255);

        public TwitchObjective(GameObject parent,
            string objTitle,
            int index,
            bool withCounters = true)
        {
            _parent = parent;
            ObjectiveTitle = objTitle;
            IsChecked = false;
            // Rows start active and unchecked; the prefab's own colours stay until
            // SetActive(false) is called.
            IsActive = true;
            var resource = (GameObject)Resources.Load("UI/TwitchObjective");
            _clip = Instantiate(resource, _parent.transform.localPosition, Quaternion.identity);
            _clip.transform.parent = _parent.transform;
            _clip.transform.localScale = Vector3.one;
            _title = _clip.transform.Find("Label").GetComponent<Text>();
            // withCounters picks the localization key: index 2 with title Kill looks up
            // Objectives/Kill ({0}/{1}), and the Replace then removes that literal placeholder
            // from the text, giving no counter on the label.
            string gg = withCounters ? " ({0}/{1})" : string.Empty;
            _title.text = index + ". " + global::Ui.LocalizationStrings.Get("Objectives/" + ObjectiveTitle + gg, global::Ui.LocalizationStrings.Category_UI).Replace(" ({0}/{1})", string.Empty);
            _checkmark = _clip.transform.Find("Background/Checkmark").GetComponent<Image>();
            _checkmark.gameObject.SetActive(false);
            _border = _clip.transform.Find("Background/Border").GetComponent<Image>();
        }

        public void SetChecked(bool isChecked)
        {
            // Returns early when nothing changes, so repeated calls leave the checkmark untouched.
            if (IsChecked == isChecked) return;
            IsChecked = isChecked;
            _checkmark.gameObject.SetActive(IsChecked);
        }

        public void SetActive(bool isActive)
        {
            if (IsActive == isActive) return;
            IsActive = isActive;
            // Both colours are chosen from the new state, so switching back to active restores the
            // active colour.
            _checkmark.color = !IsActive ? _unactiveClr : _activeClr;
            _border.color = !IsActive ? _unactiveClr : _activeClr;
            _title.color = !IsActive ? _unactiveClr : _activeClr;
        }

        public void Destruct()
        {
            IsActive = false;
            IsChecked = false;
            // Flags are cleared before the row is destroyed, so the object reads as inactive and
            // unchecked afterwards.
            Destroy(_clip);
        }
    }
}
