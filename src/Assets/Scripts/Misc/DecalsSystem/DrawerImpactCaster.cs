/*
 * Repeatedly applies an element to nearby decals. While CanImpact holds, a coroutine waits
 * Frequency seconds and has DrawerObj impact decals within Radius. For electric elements it also
 * emits sparks, unless the parent's name contains Inventory.
 */
using Assets.Scripts.Misc.EmmiterPool;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawerImpactCaster : MonoBehaviour
{
    public Drawer DrawerObj;

    public DecalFXObj.DecalE Element = DecalFXObj.DecalE.Fire;

    public bool CanImpact = true;
    public float Frequency = 1;
    public float Radius = 2;

    private Coroutine cor;

    private void Update()
    {
        if (cor == null && CanImpact)
            cor = StartCoroutine(Impact());
    }

    private void OnDisable()
    {
        // Coroutines stop when the object is disabled, so clearing the handle lets Update start a
        // new one after re-enabling.
        cor = null;
    }

    private IEnumerator Impact()
    {
        while (CanImpact)
        {
            yield return new WaitForSeconds(Frequency);
            DrawerObj.ChangeByImpact(Element, Radius);

            bool checkedParent = 
                transform.parent == null ||
                !transform.parent.gameObject.name.Contains("Inventory");

            if (checkedParent)
            {
                if (Element == DecalFXObj.DecalE.Electricity || Element == DecalFXObj.DecalE.ElectricWater)
                {
                    EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, transform.position, Frequency * 0.5f);
                }
            }
        }
        cor = null;
    }
}
