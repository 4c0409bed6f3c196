/*
 * Removes the CHECKED_BY_COP tag from every COP_CHECK node in the current location, which resets
 * the cop-check marks on those nodes, and then succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;

[Name("Clear Location List")]
[Category("PartyHard2/Location Nodes")]
public class ClearLocationList : ActionTask
{
    protected override void OnExecute()
    {
        IEnumerable<LocationNode> checkedLocations = Location.current.nodes.GetAllNodesOfType(LocationNodeType.COP_CHECK);

        foreach(LocationNode node in checkedLocations)
        {
            // Nodes without the tag are skipped, so only marked nodes are changed.
            if (node.gameObject.HasTag("CHECKED_BY_COP"))
            {
                node.gameObject.RemoveTag("CHECKED_BY_COP");
            }
        }

        EndAction(true);
    }
}
