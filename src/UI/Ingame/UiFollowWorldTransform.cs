namespace Ui
{
    // Follows its world transform every frame.
    public class UiFollowWorldTransform : UiFollowWorldTransformBase
    {
        void Awake()
        {
            Init();
        }

        void LateUpdate()
        {
            UpdateWorldTransform();
        }
    }
}
