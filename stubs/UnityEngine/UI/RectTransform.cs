// Stand-in of UnityEngine.RectTransform and RectTransformUtility: a Transform with a planar rectangle (no layout pass).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The anchors are taken to sit on the parent's pivot, so the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // Size from sizeDelta, widened by the parent's size where the anchors stretch.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                RectTransform p = parent as RectTransform;
                if (p != null && p != this)
                {
                    Rect pr = p.rect;
                    size.x += pr.width * (anchorMax.x - anchorMin.x);
                    size.y += pr.height * (anchorMax.y - anchorMin.y);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }

    public static class RectTransformUtility
    {
        // Screen points are taken in the canvas plane (screen-space overlay); the camera is not used.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(p.x, p.y);
            // This stub always returns true, whereas Unity returns false when the screen ray
            // misses the rectangle's plane.
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            return rect.rect.Contains(local);
        }
    }
}
