/*
 * Debug component that, every frame, tests whether an oriented box centered on the collider's
 * bounds overlaps any collider. In the editor, while the object is selected, it draws that box red
 * on overlap and green otherwise.
 */
using UnityEngine;

public class ColliderTest : MonoBehaviour
{
	public ColliderTest()
	{
	}

	private void Start()
	{
		this.col = base.gameObject.GetComponent<Collider>();
		// Extents are captured once here, so later size changes are not reflected, while the
		// center is read fresh each frame.
		this.ext = this.col.bounds.extents;
	}

	private void Update()
	{
		this.rotation = base.transform.rotation;
		if (Physics.CheckBox(this.col.bounds.center, this.ext, base.transform.rotation))
		{
			this.isCollide = true;
		}
		else
		{
			this.isCollide = false;
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = ((!this.isCollide) ? Color.green : Color.red);
		ColliderTest.DrawCube(this.col.bounds.center, base.transform.rotation, this.ext);
	}

	public static void DrawCube(Vector3 position, Quaternion rotation, Vector3 scale)
	{
		Matrix4x4 cubeMatrix = Matrix4x4.TRS(position, rotation, scale);
		// The gizmo matrix is saved and restored so later gizmo drawing is not transformed by this
		// cube.
		Matrix4x4 previousMatrix = Gizmos.matrix;
		Gizmos.matrix *= cubeMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
		Gizmos.matrix = previousMatrix;
	}

	private Collider col;

	public string colide;

	public Quaternion rotation;

	private bool isCollide;

	private Vector3 ext;
}
