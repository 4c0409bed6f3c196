// Stand-in of UnityEngine.LayerMask: a layer bit mask plus the layer name table (Unity's builtins, others given free slots from 8 on request).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        static readonly List<string> s_Layers = new List<string>(s_Names);

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Layers.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_Layers.Count >= 32) return -1;
            // An unknown name gets the next free layer from 8 up to 31; Unity instead returns -1
            // for names not defined in the project.
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Layers.Count ? s_Layers[layer] ?? "" : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
