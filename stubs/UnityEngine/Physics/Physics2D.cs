// Stand-in of Unity's 2D physics result types: empty holders, named only as type arguments in NodeCanvas's AOTDummy.cs.
namespace UnityEngine
{
    public struct RaycastHit2D { }

    public struct ContactPoint2D { }

    public class Collision2D { }
}
