/*
 * Rectangular XZ bounds built from the transform plus extra margins on each side. Grow and zoom
 * calls save the current state and BackButtom restores it. Only one state is saved, so two grows
 * in a row followed by BackButtom leave the first grow in place.
 */
using UnityEngine;

public class LocationBorders : MonoBehaviour
{
	public float topExtents;
	public float bottomExtents;
	public float sideExtents;

	/// <summary>
	/// The saved bottom margin; BackButtom restores it in place of startExt.y.
	/// </summary>
	private float buttomStart;

	private float topStart;
	private Vector3 startScale;

	private Vector3 startPosition;

	private Vector3 startExt;
	
	/// <summary>
	/// The yellow box is lifted by half its height so it sits on the transform's origin; the red
	/// outline is the computed bounds at y = 0.
	/// </summary>
	void OnDrawGizmos()
	{	
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position + new Vector3(0, transform.localScale.y / 2, 0), transform.localScale);
		Gizmos.color = Color.red;

		Gizmos.DrawLine( new Vector3(GetMinX(), 0, GetMinZ()), new Vector3(GetMaxX(), 0, GetMinZ()));
		
		Gizmos.DrawLine( new Vector3(GetMinX(), 0, GetMinZ()), new Vector3(GetMinX(), 0, GetMaxZ()));
		
		Gizmos.DrawLine( new Vector3(GetMaxX(), 0, GetMaxZ()), new Vector3(GetMaxX(), 0, GetMinZ()));
		
		Gizmos.DrawLine( new Vector3(GetMinX(), 0, GetMaxZ()), new Vector3(GetMaxX(), 0, GetMaxZ()));
	}

	public void GrowButtom()
	{
		buttomStart = bottomExtents;
		startScale = transform.localScale;
		startPosition = transform.position;

		startExt = new Vector3(topExtents, bottomExtents, sideExtents);

		// Only the bottom (min Z) edge moves out, by 5 units, since extents are halved in GetMinZ.
		bottomExtents += 10;
	}

	public void ZoomTo(Vector3 pos, Vector3 scale, Vector3 ext)
	{
		buttomStart = bottomExtents;
		startScale = transform.localScale;
		startPosition = transform.position;

		startExt = new Vector3(topExtents, bottomExtents, sideExtents);
		topExtents = ext.x;
		bottomExtents = ext.y;
		sideExtents = ext.z;

		transform.position = pos;
		transform.localScale = scale;
	}
	
	public void BackButtom()
	{
		bottomExtents = buttomStart;
		topExtents = startExt.x;
		sideExtents = startExt.z;

		transform.position = startPosition;
		transform.localScale = startScale;
	}
	
	/// <summary>
	/// Half the scale plus half the margin: with position.x 0, scale.x 10 and sideExtents 4, max X
	/// is 7 and min X is -7. Uses localScale, so parent scaling is not taken into account.
	/// </summary>
	public float GetMaxX()
	{
		return transform.position.x + transform.localScale.x / 2 + sideExtents / 2;
	}
	
	public float GetMinX()
	{
		return transform.position.x - transform.localScale.x / 2 - sideExtents / 2;
	}

	/// <summary>
	/// Z uses topExtents for the max edge and bottomExtents for the min edge.
	/// </summary>
	public float GetMaxZ()
	{
		return transform.position.z + transform.localScale.z / 2 + topExtents / 2;
	}
	
	public float GetMinZ()
	{
		return transform.position.z - transform.localScale.z / 2 - bottomExtents / 2;
	}
}
