using UnityEngine;

// Draws an arrow with gizmos: a ray from pos along direction and two head strokes at its end.
public static class DrawArrow
{
    public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20f)
    {
        // LookRotation needs a nonzero direction, so a zero direction draws nothing.
        if (direction == Vector3.zero) return;

        Gizmos.DrawRay(pos, direction);
        // Forward turned by 180 plus or minus the angle about Y points back from the tip. For
        // example, 20 gives 200 and 160 degrees.
        Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0f, 180f + arrowHeadAngle, 0f) * Vector3.forward;
        Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0f, 180f - arrowHeadAngle, 0f) * Vector3.forward;
        Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
        Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
    }
}
