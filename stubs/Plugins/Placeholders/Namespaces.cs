// Stand-in of plug-in namespaces that the game only imports (dead usings): one placeholder type each, so that they exist.
namespace Fungus
{
    public class FungusPlaceholder
    {
    }
}

namespace Cars2
{
    // Aliased as `Messenger` in two task files that never use the alias.
    public class Messenger
    {
    }
}

namespace pumpkin.events
{
    public class EventsPlaceholder
    {
    }
}

namespace XftWeapon
{
    public class XftWeaponPlaceholder
    {
    }
}

namespace Vectrosity
{
    public class VectrosityPlaceholder
    {
    }
}

namespace Trajectory
{
    public class TrajectoryPlaceholder
    {
    }
}

namespace Sirenix.OdinInspector
{
    public class OdinInspectorPlaceholder
    {
    }
}

namespace Overlay
{
    public class OverlayPlaceholder
    {
    }
}

namespace Navigator
{
    public class NavigatorPlaceholder
    {
    }
}

namespace DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger.Values
{
    public class ValuesPlaceholder
    {
    }
}
