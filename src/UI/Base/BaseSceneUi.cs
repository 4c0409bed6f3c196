namespace Ui.Base
{
    /// <summary>
    /// Base class for all the scene ui
    /// </summary>
    public abstract class BaseSceneUi : BaseUi
    {
    }
}
