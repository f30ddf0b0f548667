// Stand-in for UnityEngine's UI module (Unity engine): Canvas, CanvasGroup and RectTransform.
namespace UnityEngine
{
    /// <summary>The root of a UI; nothing is drawn.</summary>
    public class Canvas : Behaviour
    {
    }

    /// <summary>Fades and blocks a UI subtree; it keeps the values it is given.</summary>
    public class CanvasGroup : Behaviour
    {
        float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>
    /// A Transform with a UI rectangle. anchoredPosition is the local position in the plane; the offsets,
    /// size and pivot keep Unity's relations (offsetMin = anchoredPosition - sizeDelta * pivot).
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>As in Unity, adding a RectTransform turns the object's Transform into it, in place.</summary>
        internal void TakePlaceOf(Transform old)
        {
            var go = old.gameObjectRef;
            parentRef = old.parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(old)] = this;
            children = old.children;
            foreach (var child in children) child.parentRef = this;
            localPos = old.localPos;
            localRot = old.localRot;
            localScl = old.localScl;
            go.components[go.components.IndexOf(old)] = this;
            go.transformRef = this;
        }
    }
}
