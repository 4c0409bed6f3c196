using UnityEngine;
using Assets.Scripts.Lib.Transport;

//Компонент для расширение навигационного графа при движении объекта
[RequireComponent(typeof(Collider))]
public class TransportNavigationObstacle : TransportBase {
    private Collider col;

    private Bounds prevBounds;

    //Инициализация
    public void Init() {
        col = GetComponent<Collider>();

        if (col == null) {
            //В объекте нет ни одного Collider
            throw new System.Exception(
                "A collider must be attached to the GameObject for DynamicGridObstacle to work");
        }
    }

    //Обновление навигационного графа под текущее положение объекта
    public void UpdateGraph() {
        // Before Init this does nothing.
        if (col == null) {
            return;
        }

        //Обновление графа в области прошлого положения объекта
        AstarPath.active.UpdateGraphs(prevBounds);

        Bounds bounds = col.bounds;
        // Grows the total size by 0.5, i.e. 0.25 per side: a box 2 m wide becomes 2.5 m.
        bounds.Expand(0.5f);

        //Обновление графа в области нынешнего положения
        AstarPath.active.UpdateGraphs(bounds);
        // Kept so that the next call clears the area the object has since left.
        prevBounds = bounds;
    }
}
