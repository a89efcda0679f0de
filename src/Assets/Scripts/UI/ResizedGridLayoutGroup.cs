/*
 * Grid layout that rescales its cells to fill the container before every layout pass. Each of the
 * four layout overrides calls Resize first, so the base class computes preferred sizes and child
 * positions from the new cellSize. The fixed-count axis is split evenly among the cells, and the
 * other axis is scaled to keep the previous cellSize aspect ratio. A Flexible constraint leaves
 * cellSize untouched.
 */
using UnityEngine;
using UnityEngine.UI;


namespace HyperCasual.UI
{
    public class ResizedGridLayoutGroup : GridLayoutGroup
    {
        private RectTransform _transform;


        //===============================================
        // Properties
        //===============================================
        #region Properties

        private new RectTransform transform
        {
            get
            {
                if (_transform == null)
                {
                    // Hides Component.transform with the RectTransform cast, which is cached after
                    // the first read.
                    _transform = base.transform as RectTransform;
                }
                return _transform;
            }
        }

        #endregion
        #region Methods

        //===============================================
        // Methods
        //===============================================
        public override void CalculateLayoutInputHorizontal()
        {
            Resize();
            base.CalculateLayoutInputHorizontal();
        }

        public override void CalculateLayoutInputVertical()
        {
            Resize();
            base.CalculateLayoutInputVertical();
        }

        public override void SetLayoutHorizontal()
        {
            Resize();
            base.SetLayoutHorizontal();
        }

        public override void SetLayoutVertical()
        {
            Resize();
            base.SetLayoutVertical();
        }

        public void Resize()
        {
            switch (constraint)
            {
                case Constraint.FixedColumnCount:
                    {
                        // Example: width 1000, padding 20 and 20, 3 columns and spacing 10 give
                        // (960 - 20) / 3 ≈ 313.3; an old cell of 100 by 150 then becomes about
                        // 313.3 by 470.
                        float width = transform.GetWidth() - (padding.left + padding.right);
                        // With a count of zero or less, the whole inner width becomes one cell.
                        if (constraintCount > 0)
                        {
                            width = (width - (constraintCount - 1) * spacing.x) / constraintCount;
                        }
                        float height = 0;
                        // A zero width gives height 0, so the ratio is never a division by zero.
                        if (cellSize.x != 0)
                        {
                            height = cellSize.y / cellSize.x * width;
                        }
                        cellSize = new Vector2(width, height);
                        break;
                    }
                case Constraint.FixedRowCount:
                    {
                        float height = transform.GetHeight() - (padding.top + padding.bottom);
                        if (constraintCount > 0)
                        {
                            height = (height - (constraintCount - 1) * spacing.y) / constraintCount;
                        }
                        float width = 0;
                        if (cellSize.y != 0)
                        {
                            width = cellSize.x / cellSize.y * height;
                        }
                        cellSize = new Vector2(width, height);
                        break;
                    }
            }
        }

        #endregion
    }
}
