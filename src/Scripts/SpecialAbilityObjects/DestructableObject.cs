/*
 * Swaps a normal mesh for a broken one when its Destructable takes damage. On destruction it plays
 * a sound, then one second later resets the Destructable and, if needed, refreshes the A* graphs
 * nearby.
 */
using UnityEngine;
using System.Collections;
using static Assets.Scripts.Audio.AudioBank;

public class DestructableObject : MonoBehaviour
{

    public GameObject normalMesh;
    public GameObject brokenMesh;
    public AudioSample audio;
    public bool needUpdateAstar = false;

    private Destructable destructable;
    private BoxCollider collider;

    void Awake()
    {
        destructable = GetComponent<Destructable>();
        if (destructable == null)
            destructable = GetComponentInChildren<Destructable>();
        collider = GetComponent<BoxCollider>();
        destructable.onDestruct += OnDestruct;
        destructable.onReceiveDamage += OnReceiveDamage;
        normalMesh.SetActive(true);
    }

    void Start()
    {
        // The broken mesh is hidden in Start rather than Awake, so this runs after every object's
        // Awake.
        brokenMesh.SetActive(false);
    }

    void OnDestruct()
    {
        StartCoroutine(DisableChildColliders());
        AppController.instance.audio.PlayOneShot(audio, gameObject.transform.position);
    }

    void OnReceiveDamage(){
        collider.enabled = false;
        normalMesh.SetActive(false);
        brokenMesh.SetActive(true);
    }

    void RescanAstar()
    {
        Bounds bounds = new Bounds();
        bounds.center = gameObject.transform.position;
        // Extents of 5 give a 10-unit cube around the object.
        bounds.extents = new Vector3(5, 5, 5);
        AstarPath.active.UpdateGraphs(bounds);
    }

    System.Collections.IEnumerator DisableChildColliders()
    {
        yield return new WaitForSeconds(1f);
        // The Destructable is reset one second after destruction. The broken mesh stays active,
        // since nothing here switches the meshes back.
        destructable.Reset();
        if (needUpdateAstar)
            RescanAstar();
        
    }
}
