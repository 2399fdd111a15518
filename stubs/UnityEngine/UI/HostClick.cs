// Engine stand-in (not Unity): Host.Click, a tap on a UI object sent as Unity's input module would (pointer down, up, click, then Button/Toggle),
// unless a raycast filter drawn above it takes the point;
// a handler's exception is logged and the tap goes on, as in Unity's ExecuteEvents.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Taps an active object at its screen position: pointer down on the first object from it upward that
        /// takes a press, pointer up on that object, then, if it also takes the click, IPointerClickHandler there and
        /// its Button's onClick (when interactable) or Toggle flip. Disabled components get nothing, nor does a UI object
        /// outside every canvas (it is not drawn, so no raycast meets it).</summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || (go.GetComponent<RectTransform>() != null && go.GetComponentInParent<Canvas>() == null)) return;
            Vector2 pos = ScreenPosition(go);
            if (Blocked(go, pos)) return;
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = pos;
            data.pressPosition = pos;
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            data.rawPointerPress = go;
            data.pointerEnter = go;

            GameObject down = Handler(go, c => c is IPointerDownHandler || c is Selectable);
            if (down != null) Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            GameObject press = down != null ? down : Handler(go, IsClickTarget);
            data.pointerPress = press;
            if (press == null) return;
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press != Handler(go, IsClickTarget)) return;
            Send<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            Send<Button>(press, b => { if (b.IsInteractable()) b.onClick.Invoke(); });
            Send<Toggle>(press, t => { if (t.IsInteractable()) t.isOn = !t.isOn; });
        }

        // The raycast hits the topmost graphic: an active raycast-filter graphic drawn above go that takes the point
        // (a tutorial mask outside its hole) takes the tap instead.
        static bool Blocked(GameObject go, Vector2 pos)
        {
            foreach (Graphic g in Live<Graphic>())
            {
                ICanvasRaycastFilter f = g as ICanvasRaycastFilter;
                if (f == null || !g.raycastTarget || DrawOrder(g.gameObject, go) <= 0) continue;
                Canvas canvas = g.canvas;
                Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
                if (RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, cam) && f.IsRaycastLocationValid(pos, cam)) return true;
            }
            return false;
        }

        // > 0 when a is drawn after (above) b: by the sorting order of their canvases, then in hierarchy order (children over parents).
        static int DrawOrder(GameObject a, GameObject b)
        {
            int c = SortingOrder(a).CompareTo(SortingOrder(b));
            if (c != 0) return c;
            List<int> pa = HierarchyPath(a.transform), pb = HierarchyPath(b.transform);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            return pa.Count.CompareTo(pb.Count);
        }

        static int SortingOrder(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && (c.overrideSorting || t.parent == null || t.parent.GetComponentInParent<Canvas>() == null)) return c.sortingOrder;
            }
            return 0;
        }

        static List<int> HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static bool IsClickTarget(Component c) { return c is IPointerClickHandler || c is Button || c is Toggle; }

        // Behaviours take events only while active and enabled, as in Unity.
        static bool Receives(Component c)
        {
            Behaviour b = c as Behaviour;
            return c != null && (b == null || (b.enabled && b.gameObject.activeInHierarchy));
        }

        // The first object from go upward with a receiving component that matches.
        static GameObject Handler(GameObject go, Func<Component, bool> match)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (Receives(c) && match(c)) return t.gameObject;
            return null;
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null || !Receives(c)) continue;
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Screen pixels of the object's centre: a UI rect on an overlay canvas is already in pixels;
        /// otherwise it goes through its canvas camera or the main camera.</summary>
        static Vector2 ScreenPosition(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : go.transform.position;
            Camera cam;
            if (rt != null)
            {
                Canvas canvas = go.GetComponentInParent<Canvas>();
                cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            }
            else cam = Camera.main;
            return RectTransformUtility.WorldToScreenPoint(cam, world);
        }
    }
}
