/*
 * Deactivates every non-null object in ListToDisable when the CharacterHealth on the same object
 * raises onDeath. The handler is subscribed in Start, so that component must already be present by
 * then.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Database;

public class BossDeathEvent : MonoBehaviour
{
    public List<GameObject> ListToDisable = new List<GameObject>();
    private CharacterHealth charHealth;

    void Start()
    {
        charHealth = gameObject.GetComponent<CharacterHealth>();
        charHealth.onDeath += DisableElements;
    }

    public void DisableElements(CharacterHealth charHealth)
    {
        ListToDisable.ForEach(e => { if (e != null) e.gameObject.SetActive(false); });
    }
}
