/*
 * Holds per-object decal data for other code to read: a material, a list of DecalE kinds and an
 * integer stored through WriteTrianSet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class EnvDecalDescriptor : MonoBehaviour
{
    public Material MaterialToRender;
    public List<DecalFXObj.DecalE> MatDecalTypeEList = new List<DecalFXObj.DecalE>();
    int _trianSet = 0;

    public void WriteTrianSet(int set)
    {
        _trianSet = set;
    }
    public int GetTrianSet()
    {
        return _trianSet;
    }

}
