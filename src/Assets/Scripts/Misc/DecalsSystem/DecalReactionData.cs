/*
 * A serializable rule: a decal whose element is CurrentElem and is hit by ImpactElem is switched
 * to ResultElem by DecalFXObj.ChangeElemByImpact.
 */
using UnityEngine;

[System.Serializable]
public class DecalReactionData
{
    public DecalFXObj.DecalE ImpactElem;
    public DecalFXObj.DecalE CurrentElem;
    public DecalFXObj.DecalE ResultElem;
    public bool HasReacted;

    public DecalReactionData(DecalFXObj.DecalE impactElem, DecalFXObj.DecalE currentElem, DecalFXObj.DecalE resultElem)
    {
        ImpactElem = impactElem;
        CurrentElem = currentElem;
        ResultElem = resultElem;
    }
}
