/*
 * Builds numbered axis labels for a map panel under TwitchScreenUi, in game-grid units. CreateGrid
 * first destroys the labels from its previous call. Then, for each of cells+1 steps, it places an
 * x label below the bottom edge and a y label left of it. AddLabel makes each one a UI Text child
 * and tracks it for the next rebuild. A missing gridPath adds no labels.
 */
using System;
using System.Collections.Generic;
using Integrations.Twitch;
using Assets.Scripts.Ui.TwitchScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.TwitchSpawn
{
    // The coordinate labels along the edges of the Twitch screen's map, so viewers can read the x and y they type.
    [Serializable]
    public class TwitchSpawnGrid
    {
        public string gridPath = "MapPanel/Grid";
        public int cells = 10;
        public float panelWidth = 1000f;
        public float panelHeight = 800f;
        public int fontSize = 20;

        private readonly List<GameObject> _labels = new List<GameObject>();

        public void CreateGrid()
        {
            _labels.ForEach(e => UnityEngine.Object.Destroy(e));
            _labels.Clear();

            Transform root = TwitchScreenUi.instance.transform.Find(gridPath);
            if (root == null) return;

            for (int i = 0; i <= cells; i++)
            {
                // The value is rounded down to whole grid units, and k follows the rounded value.
                // If GridSize were 100 with 10 cells, i = 3 would give value 30 and k = 0.3,
                // putting the x label at 300 px of 1000.
                int value = i * TwitchCoordsConverter.GridSize / cells;
                float k = value / (float)TwitchCoordsConverter.GridSize;
                AddLabel(root, "GridX_" + value, value, new Vector2(k * panelWidth, -fontSize));
                AddLabel(root, "GridY_" + value, value, new Vector2(-fontSize * 2f, k * panelHeight));
            }
        }

        private void AddLabel(Transform root, string labelName, int value, Vector2 position)
        {
            GameObject label = new GameObject(labelName, typeof(RectTransform));
            label.transform.SetParent(root, false);
            Text text = label.AddComponent<Text>();
            text.text = value.ToString();
            text.fontSize = fontSize;
            label.GetComponent<RectTransform>().anchoredPosition = position;
            _labels.Add(label);
        }
    }
}
