/*
 * Draws a horizontal stat bar 436 units wide for values from 0 to MaxValue, with four quarter
 * markers and an optional character marker. Start finds the fill rectangles and markers under
 * fixed child names, places the markers and empties the bar. AddValue then sets or adds to the
 * value and resizes the fill. The check methods report how many markers the value has passed and
 * whether it has reached the character threshold.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.LevelSelect
{
    public class ProgressBarController : MonoBehaviour
    {
        /// <summary>
        /// Start resets this to 5000 and the markers to its quarters, replacing inspector values.
        /// </summary>
        public int MaxValue = 5000;
        [Header("Progressbar values")]
        [Range(0, 5000)]
        public int BaseValue = 0;
        [Range(0, 5000)]
        public int HighlightValue = 0;
        /// <summary>
        /// Value that unlocks the character marker; 0 hides the marker and makes CheckPersOpen
        /// false.
        /// </summary>
        public int CharOpenValue = 0;

        [Header("Markers (0 to hide)")]
        public int MarkerValue1 = 1250;
        public int MarkerValue2 = 2500;
        public int MarkerValue3 = 3750;
        public int MarkerValue4 = 5000;

     
        private Text barTittle;
        private RectTransform _fillBaseRect;
        private RectTransform _fillColorRect;
        private RectTransform _markerRect1;
        private RectTransform _markerRect2;
        private RectTransform _markerRect3;
        private RectTransform _markerRect4;
        private RectTransform _markerChar;

        /// <summary>
        /// Fill width of a full bar.
        /// </summary>
        private float _maxWidth = 436;
        private RectTransform[] _markerRect = new RectTransform[5];
        private int maxId = 4;
        
        public void Start()
        {
            MaxValue = 5000;
            // Integer division: 5000 / 4 = 1250, giving markers at 1250, 2500, 3750 and 5000.
            MarkerValue1 = MaxValue/4 * 1; 
            MarkerValue2 = MaxValue/4 * 2; 
            MarkerValue3 = MaxValue/4 * 3; 
            MarkerValue4 = MaxValue;
            
            var outline = gameObject.transform.Find("Outline").gameObject;
            _fillBaseRect = outline.transform.Find("FillBase").GetComponent<RectTransform>();
            _fillColorRect = outline.transform.Find("FillColor").GetComponent<RectTransform>();
            for (int i = 0; i < maxId; i++)
            {
                _markerRect[i] = gameObject.transform.Find("Marker_" + (i+1)).GetComponent<RectTransform>();
            }

            SetMarkers(1, MarkerValue1);
            SetMarkers(2, MarkerValue2);
            SetMarkers(3, MarkerValue3);
            SetMarkers(4, MarkerValue4);

            _markerChar = gameObject.transform.Find("CharMarker").GetComponent<RectTransform>();
            SetCharMarker(CharOpenValue);

            // Empties the bar after setup so it starts at zero.
            Reset();
        }

        public void Reset()
        {
            BaseValue = 0;
            HighlightValue = 0;
            SetBaseValue(BaseValue);
            SetHighlightValue(HighlightValue, false);
        }

        public void AddValue(int value, bool isAdd = true, String titleText = "")
        {
            if (barTittle != null)
            {
                barTittle.text = titleText;
            }
            
            // A value of 0 empties the bar even when isAdd is true.
            if (value == 0)
            {
                Reset();
                return;
            }

            if (isAdd)
            {
                HighlightValue += value;
            }
            else
            {
                HighlightValue = value;
            }

            // Both fills end at the same value here; only the highlight fill can tween.
            BaseValue = HighlightValue;

            SetBaseValue(BaseValue);
            SetHighlightValue(HighlightValue, isAdd);
        }


        private void SetHighlightValue(float highVal, bool tween = true)
        {
            // Values above MaxValue are capped to a full bar; 2500 of 5000 gives width 218.
            highVal /= MaxValue;
            if (highVal > 1) highVal = 1f;

            // Stops any running width tween so the new size is not overwritten by an old one.
            DOTween.Kill(_fillColorRect);
            if (tween)
            {
                DOTween.To(() => _fillColorRect.sizeDelta, color => _fillColorRect.sizeDelta = color,
                        new Vector2(_maxWidth * highVal, _fillColorRect.sizeDelta.y), 0.133f)
                        .SetEase(Ease.InQuad);
            }
            else
            {
                _fillColorRect.sizeDelta = new Vector2(_maxWidth * highVal, _fillColorRect.sizeDelta.y);
            }
        }

        private void SetBaseValue(float baseVal)
        {
            baseVal /= MaxValue;
            if (baseVal > 1) baseVal = 1f;
            _fillBaseRect.sizeDelta = new Vector2(_maxWidth * baseVal, _fillBaseRect.sizeDelta.y);
            
        }

        private void SetMarkers(int markerId, int markerVal)
        {
            _markerRect[markerId-1].gameObject.SetActive(markerVal != 0);
            // Marker x is its share of MaxValue times the width, so 1250 lands at 109.
            _markerRect[markerId-1].anchoredPosition = new Vector2(_maxWidth * (markerVal/(float)MaxValue), _markerRect[markerId-1].anchoredPosition.y);
        }

        private void SetCharMarker(int value)
        {
            _markerChar.gameObject.SetActive(value != 0);
            _markerChar.anchoredPosition = new Vector2(_maxWidth * (value / (float)MaxValue), _markerChar.anchoredPosition.y);
        }

        /// <summary>
        /// Counts markers reached; a BaseValue of 3000 passes two.
        /// </summary>
        public int CheckAchivedMarckers()
        {
            var achiveMarckers = 0;
            if (BaseValue >= MarkerValue1) achiveMarckers++;
            if (BaseValue >= MarkerValue2) achiveMarckers++;
            if (BaseValue >= MarkerValue3) achiveMarckers++;
            if (BaseValue >= MarkerValue4) achiveMarckers++;

            return achiveMarckers;
        }

        public bool CheckPersOpen()
        {
            return (CharOpenValue > 0 && BaseValue >= CharOpenValue);
        }
    }

}
