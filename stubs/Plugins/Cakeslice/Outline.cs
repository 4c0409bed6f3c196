// Stand-in of cakeslice's outline effect: Outline components that OutlineEffect keeps a list of while they are on.
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        /// <summary>
        /// Only stored. Nothing in this stub draws an outline in any color.
        /// </summary>
        public int color;

        void OnEnable()
        {
            OutlineEffect.outlines.Add(this);
        }

        void OnDisable()
        {
            OutlineEffect.outlines.Remove(this);
        }

        public void SetEnabled()
        {
            enabled = true;
        }

        public void SetDisabled()
        {
            enabled = false;
        }
    }

    public class OutlineEffect : MonoBehaviour
    {
        internal static readonly List<Outline> outlines = new List<Outline>();

        public static OutlineEffect Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        // Stops drawing every outline until each is enabled again.
        public void RemoveAllOutlines()
        {
            foreach (var o in outlines.ToArray())
            {
                if (o != null)
                {
                    o.enabled = false;
                }
            }
            outlines.Clear();
        }
    }
}
