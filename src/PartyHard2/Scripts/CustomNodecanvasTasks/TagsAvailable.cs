/*
 * A MonoBehaviour whose Start and Update bodies are empty, so Unity's calls to them have no
 * effect.
 */
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;
using UnityEngine;


public class TagsAvailable : MonoBehaviour
{


	void Start()
	{

	}



	void Update()
	{

	}
}
