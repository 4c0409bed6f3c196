/*
 * Holds one ground decal's shape and life for EnvDecalsController and its DecalFXObj. Life counts
 * down through Age, and GetCurrLifePrc reports the share left against the last SetLife value.
 * AddToPuddleMod refills the life and raises the target size. Grow moves BordersDistance toward
 * that target, and UpdateSquare recomputes the front corners from position, direction and size.
 */
using UnityEngine;

// One decal on the ground (a line segment, a stamp, a puddle, a free stamp or a cloud) with its element, size and life.
public class GroundDecal
{
    /// <summary>
    /// A static counter shared by all decals. Ids start at 1 and rise by one for each decal
    /// created.
    /// </summary>
    private static int nextId;

    public readonly float FADE_PRC = 0.3f;

    public enum KindE
    {
        Line,
        Stamp,
        Puddle,
        FreeStamp,
        Cloud
    }

    public int Id { get; private set; }
    public KindE Kind { get; private set; }
    public DecalFXObj.DecalE Element;
    public DecalFXObj FxObj;

    public Vector3 Pos;
    public Vector3 Normal;
    public Vector3 Direction;
    public Vector3 PosSquareTL;
    public Vector3 PosSquareTR;
    public Vector3 StampSize;
    public float BordersDistance;
    public float DefaulCollSize;
    public BoxCollider BoundFreeStamp;
    public float MaxSize;
    public float GrowSpeed;

    private float life;
    private float maxLife;
    private float puddleMod;

    public bool IsStamp { get { return Kind == KindE.Stamp; } }
    public bool IsPuddle { get { return Kind == KindE.Puddle; } }
    public bool IsFreeStamp { get { return Kind == KindE.FreeStamp; } }
    public bool IsCloud { get { return Kind == KindE.Cloud; } }

    public GroundDecal(KindE kind, DecalFXObj.DecalE element, Vector3 pos, Vector3 normal, Vector3 direction)
    {
        Id = ++nextId;
        Kind = kind;
        Element = element;
        Pos = pos;
        Normal = normal;
        // The direction is flattened onto the ground plane. A vertical or zero direction falls
        // back to forward, so Direction always has unit length.
        direction.y = 0f;
        Direction = direction.sqrMagnitude > 0.0001f ? direction.normalized : Vector3.forward;
    }

    public void SetLife(float newLife)
    {
        life = newLife;
        // maxLife stays above zero so GetCurrLifePrc never divides by zero. SetLife(0) gives a
        // ratio of 0.
        maxLife = Mathf.Max(newLife, 0.0001f);
    }

    public float GetLife()
    {
        return life;
    }

    public void Age(float deltaTime)
    {
        life = Mathf.Max(0f, life - deltaTime);
    }

    public float GetCurrLifePrc()
    {
        return life / maxLife;
    }

    public void AddToPuddleMod(float amount)
    {
        // For example, MaxSize 2 and two additions of 0.5 give a target of 2 × (1 + 1) = 4.
        puddleMod += amount;
        life = maxLife;
    }

    public float GetTargetSize()
    {
        return MaxSize * (1f + puddleMod);
    }

    // Grows a puddle or a cloud towards its size; true while it is still growing.
    public bool Grow(float deltaTime)
    {
        float target = GetTargetSize();
        if (BordersDistance >= target) return false;

        // For example, BordersDistance 0.1, GrowSpeed 0.5, target 2 and a 0.1 s frame give 0.15.
        // The last step is capped at the target.
        BordersDistance = Mathf.Min(target, BordersDistance + GrowSpeed * deltaTime);
        UpdateSquare();
        return true;
    }

    public void UpdateSquare()
    {
        // side is perpendicular to Direction on the ground and half the size long. Both corners
        // sit on the front edge, half the size ahead of Pos.
        Vector3 side = Vector3.Cross(Vector3.up, Direction) * (BordersDistance * 0.5f);
        Vector3 front = Pos + Direction * (BordersDistance * 0.5f);
        PosSquareTL = front - side;
        PosSquareTR = front + side;
    }
}
