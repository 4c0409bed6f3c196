/*
 * When its Destructable fires onDestruct, turns off the building's box collider and plays a wood
 * crash. One second later it freezes every child rigidbody, disables the collider on each, and
 * asks A* to update the graphs around the building.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Audio;

public class DestructableBuilding : MonoBehaviour
{

    private Destructable destructable;
    private BoxCollider collider;
    private Rigidbody[] childRb;

    void Awake()
    {
        destructable = GetComponent<Destructable>();
        collider = GetComponent<BoxCollider>();
        destructable.onDestruct += OnDestruct;
        childRb = GetComponentsInChildren<Rigidbody>();
    }

    void Update()
    {
    }

    void OnDestruct()
    {
        collider.enabled = false;
        AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.WoodCrash, gameObject);
        StartCoroutine(DisableChildColliders());
    }

    System.Collections.IEnumerator DisableChildColliders()
    {
        yield return new WaitForSeconds(1f);
        foreach (Rigidbody child in childRb)
        {
            child.isKinematic = true;

            child.GetComponent<Collider>().enabled = false;
        }

        Bounds bounds = new Bounds();
        bounds.center = gameObject.transform.position;
        // Extents are half sizes, so the updated region is a 10 by 10 by 10 cube centred on the
        // building.
        bounds.extents = new Vector3(5, 5, 5);
        AstarPath.active.UpdateGraphs(bounds);
    }


}
