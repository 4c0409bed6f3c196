/*
 * Init looks up a FastDecalsRenderer among its children and stores it beside a public blood decal
 * material.
 */
using UnityEngine;

public class EpisodeControllerDecals : EpisodeControllerBase
{

    public FastDecalsRenderer bloodDecalsRenderer { get; private set; }

    public Material bloodDecalsMaterial;

    public void Init()
    {

        bloodDecalsRenderer = GetComponentInChildren<FastDecalsRenderer>();

    }
}
