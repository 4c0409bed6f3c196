/*
 * Holds one item's id and an open flag that starts false and can only be set true.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class SaveGameItemData
{
    private int tid;
    private bool open;

    public SaveGameItemData(int item_tid)
    {
        this.tid = item_tid;
        open = false;
    }

    public void OpenItem()
    {
        open = true;
    }

    public bool IsOpen
    {
        get { return open; }
    }
}
