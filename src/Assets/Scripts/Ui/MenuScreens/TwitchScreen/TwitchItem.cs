/*
 * Builds and drives one row of a Twitch spawn list. The constructor instantiates the UI/TwitchItem
 * prefab under a parent, caches its child Image and Text parts, sets anchoring and fills the row
 * from a TwitchPrefabValue through SetData. The count label shows either spawned-versus-maximum
 * for the entry's sub-type, counted from TwitchController.Instance.SpawnTargets, or the vote count
 * when IsIngame is set; UpdateData refreshes it later. Show, Hide and ShowSelected animate the
 * cached parts with DOTween, and Destruct removes the instantiated row.
 */
using System.Linq;
using DG.Tweening;
using Assets.Scripts.TwitchControllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.TwitchScreen
{
    public class TwitchItem : MonoBehaviour
    {
        public GameObject _clip;
        private GameObject _parent;
        /// <summary>
        /// Hide fades text and icon to this colour, white with zero alpha, so against the opaque
        /// white of Show only transparency changes.
        /// </summary>
        private Color _transparent = new Color(1, 1, 1, 0);
        /// <summary>
        /// Duration in seconds of each Show and Hide fade.
        /// </summary>
        private float _time = .15f;

        public TwitchPrefabValue _prefabValue;
        public int Id;
        public TwitchSpawnValue.TwitchSpawnValueE Type;
        public Sprite IconName;
        public bool IsItemEl;
        public int MaxCount;
        public int CurrCount;
        public bool InVoting;
        public int VoteCount;
        public bool IsIngame; 

        private Image _select;
        private Image _icon;
        private Text _tagName;
        private Text _tagId;
        private Text _count;

        private RectTransform _rectTransform;
        private RectTransform _selectRect;

        public TwitchItem(GameObject parent,
            TwitchPrefabValue prefabValue,
            bool inVoting,
            bool rightAnchor = true)
        {
            _parent = parent;
            _prefabValue = prefabValue;
            Id = _prefabValue.ID;
            Type = _prefabValue.type;
            // Every type other than Actor, including Item and Trap, counts as an item element.
            IsItemEl = Type != TwitchSpawnValue.TwitchSpawnValueE.Actor;
            IconName = _prefabValue.IconName;
            InVoting = inVoting;
            // The loaded prefab is renamed with the Id before instancing, so the clone carries
            // that name too; Id 7 gives TwitchItem_7(Clone).
            var resource = (GameObject)Resources.Load("UI/TwitchItem");
            resource.name = "TwitchItem_" + Id;
            _clip = Instantiate(resource, _parent.transform.localPosition, Quaternion.identity);
            _clip.transform.parent = _parent.transform;
            _clip.transform.localScale = Vector3.one;
            // The prefab must contain Select with Icon, TagName, TagId and Count children; a
            // missing path makes these lookups throw.
            _select = _clip.transform.Find("Select").GetComponent<Image>();
            _icon = _select.transform.Find("Icon").GetComponent<Image>();
            _tagName = _select.transform.Find("TagName").GetComponent<Text>();
            _tagId = _select.transform.Find("TagId").GetComponent<Text>();
            _count = _select.transform.Find("Count").GetComponent<Text>();
            _rectTransform = _clip.GetComponent<RectTransform>();
            _selectRect = _select.GetComponent<RectTransform>();
            // When rightAnchor is true both rects anchor and pivot at the top-left corner (0,1);
            // otherwise they use the top-right corner (1,1).
            if (rightAnchor)
            {
                _rectTransform.anchorMin = new Vector2(0, 1);
                _rectTransform.anchorMax = new Vector2(0, 1);
                _rectTransform.pivot = new Vector2(0, 1);
                _selectRect.anchorMin = new Vector2(0, 1);
                _selectRect.anchorMax = new Vector2(0, 1);
                _selectRect.pivot = new Vector2(0, 1);
            }
            else
            {
                _rectTransform.anchorMin = Vector2.one;
                _rectTransform.anchorMax = Vector2.one;
                _rectTransform.pivot = Vector2.one;
                _selectRect.anchorMin = Vector2.one;
                _selectRect.anchorMax = Vector2.one;
                _selectRect.pivot = Vector2.one;
            }
            SetData();
        }

        private void SetData()
        {
            // The "G" format yields the enum member name, which is upper-cased for the label.
            _tagName.text = _prefabValue.subType.ToString("G").ToUpper();
            _tagId.text = "#" + Id;
            _icon.sprite = _prefabValue.IconName;
            _icon.SetNativeSize();
            MaxCount = _prefabValue.Max;
            // With three spawn targets of this sub-type and Max 5, the label below reads 3/5.
            CurrCount = GetSpownedCount(_prefabValue.subType);
            if (IsIngame)
            {
                _count.text = VoteCount + "";
            }
            else
                _count.text = CurrCount + "/" + MaxCount;
            // This overrides the SetNativeSize above: actors get 100x100, items and traps 80x80,
            // and any other type keeps the sprite's native size.
            switch (Type)
            {
                case TwitchSpawnValue.TwitchSpawnValueE.Actor:
                    _icon.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                case TwitchSpawnValue.TwitchSpawnValueE.Item:
                    _icon.rectTransform.sizeDelta = new Vector2(80, 80);
                    break;
                case TwitchSpawnValue.TwitchSpawnValueE.Trap:
                    _icon.rectTransform.sizeDelta = new Vector2(80, 80);
                    break;
            }
        }

        public void UpdateData()
        {
            if (IsIngame)
            {
                _count.text = VoteCount + "";
            }
            else
            {
                // Only the current count is recounted; MaxCount keeps the value read in SetData.
                CurrCount = GetSpownedCount(_prefabValue.subType);
                _count.text = CurrCount + "/" + MaxCount;
            }
        }

        private int GetSpownedCount(TwitchSpawnValue.TwitchSpawnSubValueE subType)
        {
            // Scans the whole SpawnTargets collection on each call, so the cost grows with the
            // number of targets.
            return TwitchController.Instance.SpawnTargets.Count(e => e.subType == subType);
        }

        public void Show()
        {
            _clip.SetActive(true);
            // The clip is activated first so the fades are visible; all four parts reach opaque
            // white after _time seconds.
            _tagName.DOColor(Color.white, _time).SetEase(Ease.OutQuad);
            _tagId.DOColor(Color.white, _time).SetEase(Ease.OutQuad);
            _count.DOColor(Color.white, _time).SetEase(Ease.OutQuad);
            _icon.DOColor(Color.white, _time).SetEase(Ease.OutQuad);
        }

        public void Hide(bool icon = true)
        {
            _tagName.DOColor(_transparent, _time).SetEase(Ease.OutQuad);
            _tagId.DOColor(_transparent, _time).SetEase(Ease.OutQuad);
            // Only the count fade deactivates the clip when it finishes; the other fades share its
            // duration, so they end together.
            _count.DOColor(_transparent, _time).SetEase(Ease.OutQuad).OnComplete(() => _clip.SetActive(false));
            // With icon false the icon keeps its colour while the texts fade out.
            if (icon)
                _icon.DOColor(_transparent, _time).SetEase(Ease.OutQuad);
        }

        public void ShowSelected()
        {
            // Pulses the row to 110% in 0.2 s, then back to normal scale in another 0.2 s.
            _clip.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).SetEase(Ease.OutQuad).OnComplete(() => _clip.transform.DOScale(Vector3.one, 0.2f));
        }

        public void Destruct()
        {
			// Destroys the instantiated row only, not this component.
			Destroy(_clip);
        }
    }
}
