/*
 * Serializable item templates that pair an id and a name with a prefab, held in an
 * inspector-editable array on a scene component.
 */
using UnityEngine;
using System;

namespace Interactables.Items
{
    [Serializable]
    public class ItemTemplate
    {
        public int id;
        public string name;
        public GameObject prefab;
    }

    public class ItemsDatabase : MonoBehaviour
    {
        public ItemTemplate[] ItemTemplateList;
    }

}
