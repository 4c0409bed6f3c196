/*
 * Holds an editor-filled list of decal reaction entries as an asset and groups them by their
 * ImpactElem key on demand. Each call builds a new dictionary, and entries keep their list order
 * within each group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ReactionsConfig : ScriptableObject
{

    [Header("Decals Life")]
    public List<DecalReactionData> SeriaLizedReactList = new List<DecalReactionData>();

    public Dictionary<DecalFXObj.DecalE, List<DecalReactionData>> DecalsReactionDict()
    {
        Dictionary<DecalFXObj.DecalE, List<DecalReactionData>> returnDict = new Dictionary<DecalFXObj.DecalE, List<DecalReactionData>>();

        SeriaLizedReactList.ForEach((DecalReactionData e) =>
                {
                    // The first entry for a key creates that key's list; later entries with the
                    // same key are appended, so duplicates are kept.
                    if (!returnDict.ContainsKey(e.ImpactElem))
                    {
                        returnDict.Add(e.ImpactElem, new List<DecalReactionData>());
                        returnDict[e.ImpactElem].Add(e);
                    }
                    else
                    {
                        returnDict[e.ImpactElem].Add(e);
                    }
                }
        );

        return returnDict;
    }
}
