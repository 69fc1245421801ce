// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, and the layout of a
// screen-space canvas in screen pixels. Only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public int childCount
        {
            get { return this.children.Count; }
        }

        // A plain transform has no offset of its own: it stands where its parent does.
        public virtual Vector3 position
        {
            get { return this.parent == null ? new Vector3(0f, 0f, 0f) : this.parent.position; }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 oldPosition = this.position;

            if (this.parent != null)
                this.parent.children.Remove(this);

            this.parent = parent;

            if (parent != null)
                parent.children.Add(this);

            if (worldPositionStays)
                this.KeepPosition(oldPosition);
        }

        internal void TakePlaceOf(Transform old)
        {
            this.parent = old.parent;

            if (this.parent != null)
                this.parent.children[this.parent.children.IndexOf(old)] = this;

            this.children = old.children;

            foreach (Transform child in this.children)
                child.parent = this;
        }

        internal virtual void KeepPosition(Vector3 oldPosition)
        {
        }

        // The rect that children lay themselves out in, in screen pixels: a plain transform has none.
        internal virtual void GetRect(out Vector2 corner, out Vector2 size)
        {
            corner = this.position;
            size = new Vector2(0f, 0f);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get; set; }

        /// <summary>
        /// The pivot's place in screen pixels: the parent rect's lower-left corner, plus the anchors
        /// lerped by the pivot times the parent rect's size, plus anchoredPosition.
        /// </summary>
        public override Vector3 position
        {
            get
            {
                Vector2 corner;
                Vector2 size;
                this.GetRect(out corner, out size);

                return new Vector3(corner.x + this.pivot.x * size.x, corner.y + this.pivot.y * size.y, 0f);
            }
        }

        internal override void KeepPosition(Vector3 oldPosition)
        {
            Vector3 newPosition = this.position;

            this.anchoredPosition = new Vector2(
                this.anchoredPosition.x + oldPosition.x - newPosition.x,
                this.anchoredPosition.y + oldPosition.y - newPosition.y);
        }

        // Its size is sizeDelta plus the anchors' spread times the parent rect's size; without a
        // parent it lies in a zero-size rect at (0, 0).
        internal override void GetRect(out Vector2 corner, out Vector2 size)
        {
            Vector2 parentCorner = new Vector2(0f, 0f);
            Vector2 parentSize = new Vector2(0f, 0f);

            if (this.parent != null)
                this.parent.GetRect(out parentCorner, out parentSize);

            size = new Vector2(
                this.sizeDelta.x + (this.anchorMax.x - this.anchorMin.x) * parentSize.x,
                this.sizeDelta.y + (this.anchorMax.y - this.anchorMin.y) * parentSize.y);

            float x = this.anchorMin.x + (this.anchorMax.x - this.anchorMin.x) * this.pivot.x;
            float y = this.anchorMin.y + (this.anchorMax.y - this.anchorMin.y) * this.pivot.y;

            corner = new Vector2(
                parentCorner.x + x * parentSize.x + this.anchoredPosition.x - this.pivot.x * size.x,
                parentCorner.y + y * parentSize.y + this.anchoredPosition.y - this.pivot.y * size.y);
        }
    }
}
