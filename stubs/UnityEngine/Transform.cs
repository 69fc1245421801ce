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

        // The rect that children lay themselves out in: a plain transform has none.
        internal virtual Vector2 RectSize()
        {
            return new Vector2(0f, 0f);
        }

        internal virtual Vector2 RectCorner()
        {
            return this.position;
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
                Vector2 size = this.parent == null ? new Vector2(0f, 0f) : this.parent.RectSize();
                Vector2 corner = this.parent == null ? new Vector2(0f, 0f) : this.parent.RectCorner();

                float x = this.anchorMin.x + (this.anchorMax.x - this.anchorMin.x) * this.pivot.x;
                float y = this.anchorMin.y + (this.anchorMax.y - this.anchorMin.y) * this.pivot.y;

                return new Vector3(corner.x + x * size.x + this.anchoredPosition.x, corner.y + y * size.y + this.anchoredPosition.y, 0f);
            }
        }

        internal override void KeepPosition(Vector3 oldPosition)
        {
            Vector3 newPosition = this.position;

            this.anchoredPosition = new Vector2(
                this.anchoredPosition.x + oldPosition.x - newPosition.x,
                this.anchoredPosition.y + oldPosition.y - newPosition.y);
        }

        internal override Vector2 RectSize()
        {
            Vector2 parentSize = this.parent == null ? new Vector2(0f, 0f) : this.parent.RectSize();

            return new Vector2(
                this.sizeDelta.x + (this.anchorMax.x - this.anchorMin.x) * parentSize.x,
                this.sizeDelta.y + (this.anchorMax.y - this.anchorMin.y) * parentSize.y);
        }

        internal override Vector2 RectCorner()
        {
            Vector3 position = this.position;
            Vector2 size = this.RectSize();

            return new Vector2(position.x - this.pivot.x * size.x, position.y - this.pivot.y * size.y);
        }
    }
}
