// Stand-in for UnityEngine.UI (not the real Unity UI): graphics, buttons, input field, grid layout.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Nothing here presses the button: onClick fires only when code invokes it, whereas Unity's
    /// Button invokes it on a pointer click while it is interactable.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public Graphic placeholder;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    // Layout pass: at each frame end every active, enabled layout group gets Unity's four calls.
    [RequireComponent(typeof(RectTransform))]
    public class LayoutGroup : MonoBehaviour
    {
        private static readonly List<LayoutGroup> active = new List<LayoutGroup>();

        public RectOffset padding = new RectOffset();

        protected virtual void OnEnable()
        {
            active.Add(this);
            Host.FrameEnd -= LayoutPass;
            Host.FrameEnd += LayoutPass;
        }

        protected virtual void OnDisable()
        {
            active.Remove(this);
        }

        /// <summary>
        /// Unity lays out only the groups that are marked for rebuild, while this stub lays out
        /// every registered group on every frame.
        /// </summary>
        private static void LayoutPass()
        {
            active.RemoveAll(g => g == null);
            foreach (LayoutGroup g in active.ToArray())
            {
                g.CalculateLayoutInputHorizontal();
                g.CalculateLayoutInputVertical();
                g.SetLayoutHorizontal();
                g.SetLayoutVertical();
            }
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Constraint constraint;
        public int constraintCount = 2;
        public Vector2 spacing;
        public Vector2 cellSize = new Vector2(100, 100);

        public override void SetLayoutHorizontal() { Place(0); }
        public override void SetLayoutVertical() { Place(1); }

        // Cells from the top left: rows first for fixed columns (and flexible), columns first for fixed rows.
        private void Place(int axis)
        {
            // Positions assume that the grid and its cells pivot at their centres, and always
            // start at the top left; Unity's grid also honours startCorner, startAxis,
            // childAlignment and the cells' anchors.
            Rect area = ((RectTransform)transform).rect;
            bool byRows = constraint == Constraint.FixedRowCount;
            int lines = constraint != Constraint.Flexible ? constraintCount
                : Mathf.Max(1, Mathf.FloorToInt((area.width - padding.left - padding.right + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            for (int c = 0, i = 0; c < transform.childCount; c++)
            {
                if (!(transform.GetChild(c) is RectTransform cell) || !cell.gameObject.activeSelf)
                {
                    continue;
                }
                int column = byRows ? i / lines : i % lines;
                int row = byRows ? i % lines : i / lines;
                i++;
                Vector2 size = cell.sizeDelta;
                Vector3 pos = cell.localPosition;
                if (axis == 0)
                {
                    size.x = cellSize.x;
                    pos.x = -area.width / 2 + padding.left + column * (cellSize.x + spacing.x) + cellSize.x / 2;
                }
                else
                {
                    size.y = cellSize.y;
                    pos.y = area.height / 2 - padding.top - row * (cellSize.y + spacing.y) - cellSize.y / 2;
                }
                cell.sizeDelta = size;
                cell.localPosition = pos;
            }
        }
    }
}
