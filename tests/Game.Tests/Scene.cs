using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tests
{
    /// <summary>Builds the part of a scene that a prefab would hold, and drives it as a player's pointer would.</summary>
    public static class Scene
    {
        /// <summary>A UI object (RectTransform) with the components, under the parent when one is given.</summary>
        public static GameObject Ui(string name, Transform parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A drag of the object from one screen point to another: begin, one drag step, end.</summary>
        public static void Drag(GameObject go, Vector2 from, Vector2 to)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = from };
            data.pointerCurrentRaycast.gameObject = go;
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            data.delta = to - from;
            data.position = to;
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        }
    }
}
