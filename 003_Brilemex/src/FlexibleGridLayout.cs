/*
 * Arranges the children of a RectTransform into a grid whose cells are sized to fill the rect. All
 * the work is done in CalculateLayoutInputVertical: it picks row and column counts from the
 * constraint, derives a cell size from the rect, padding and spacing, and positions and sizes each
 * child with SetChildAlongAxis. The SetLayout overrides are left empty because the children are
 * already placed by then. startAxis chooses whether children fill a row before wrapping or run
 * along the vertical axis first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class FlexibleGridLayout : LayoutGroup
	{
		public enum GridConstraint
		{
			Flexible,
			FixedColumnCount,
			FixedRowCount,
			MinRowCount,
			MinColumnCount,
			Uniform
		}

		public enum StartAxis
		{
			Horizontal,
			Vertical
		}

		public GridConstraint constraint;

		public StartAxis startAxis;

		/// <summary>
		/// Cell size used for placement; each component is replaced by the computed size only when
		/// its useCalculated flag is set.
		/// </summary>
		public Vector2 cellStep;

		public Vector2 spacing;

		public int columnCount;

		public int rowCount;

		public bool useCalculatedX;

		public bool useCalculatedY;

		public override void CalculateLayoutInputVertical()
		{
			CalculateLayoutInputHorizontal();
			// Flexible and both Fixed modes start from a square grid and turn both calculated
			// flags on: 10 children give sqrt 3.16, so 4 rows and 4 columns. The Fixed modes then
			// recompute the other count below, so FixedColumnCount with 10 children gives
			// ceil(10/4) = 3 rows. Uniform keeps the stored counts.
			if (constraint == GridConstraint.FixedColumnCount || constraint == GridConstraint.FixedRowCount || constraint == GridConstraint.Flexible)
			{
				useCalculatedX = true;
				useCalculatedY = true;
				float sqrtCount = Mathf.Sqrt(transform.childCount);
				rowCount = Mathf.CeilToInt(sqrtCount);
				columnCount = Mathf.CeilToInt(sqrtCount);
			}
			if (constraint == GridConstraint.FixedColumnCount || constraint == GridConstraint.MinColumnCount)
			{
				rowCount = Mathf.CeilToInt((float)transform.childCount / (float)columnCount);
			}
			if (constraint == GridConstraint.FixedRowCount || constraint == GridConstraint.MinRowCount)
			{
				columnCount = Mathf.CeilToInt((float)transform.childCount / (float)rowCount);
			}
			float width = rectTransform.rect.width;
			float height = rectTransform.rect.height;
			float cellX;
			float cellY;
			if (startAxis == StartAxis.Horizontal)
			{
				// Equivalent to (width - spacing.x*(columns-1) - padding.left - padding.right) /
				// columns; a width of 400 with 4 columns, spacing 10 and padding 10 on each side
				// gives (400-30-20)/4 = 87.5.
				cellX = width / (float)columnCount - spacing.x / (float)columnCount * (float)(columnCount - 1) - (float)base.padding.left / (float)columnCount - (float)base.padding.right / (float)columnCount;
				cellY = height / (float)rowCount - spacing.y / (float)rowCount * (float)(rowCount - 1) - (float)base.padding.top / (float)rowCount - (float)base.padding.bottom / (float)rowCount;
			}
			else
			{
				// In vertical mode the two results swap: the width-derived size goes to cellY and
				// the height-derived size goes to cellX.
				cellY = width / (float)columnCount - spacing.x / (float)columnCount * (float)(columnCount - 1) - (float)base.padding.left / (float)columnCount - (float)base.padding.right / (float)columnCount;
				cellX = height / (float)rowCount - spacing.y / (float)rowCount * (float)(rowCount - 1) - (float)base.padding.top / (float)rowCount - (float)base.padding.bottom / (float)rowCount;
			}
			cellStep.x = (useCalculatedX ? cellX : cellStep.x);
			cellStep.y = (useCalculatedY ? cellY : cellStep.y);
			int column = 0;
			int row = 0;
			for (int i = 0; i < base.rectChildren.Count; i++)
			{
				RectTransform rectTransform = base.rectChildren[i];
				if (startAxis == StartAxis.Horizontal)
				{
					// Row-major order: with 4 columns, child 5 lands in row 1, column 1, at x =
					// cellStep.x + spacing.x + padding.left.
					row = i / columnCount;
					column = i % columnCount;
					float posX = cellStep.x * column + spacing.x * column + (float)base.padding.left;
					float posY = cellStep.y * row + spacing.y * row + (float)base.padding.top;
					SetChildAlongAxis(rectTransform, 0, posX, cellStep.x);
					SetChildAlongAxis(rectTransform, 1, posY, cellStep.y);
				}
				else
				{
					// Children run along axis 1 first and wrap every rowCount items; the local
					// named posX is applied to axis 1 and posY to axis 0.
					row = i / rowCount;
					column = i % rowCount;
					float posX = cellStep.x * column + spacing.y * column + (float)base.padding.top;
					float posY = cellStep.y * row + spacing.x * row + (float)base.padding.left;
					SetChildAlongAxis(rectTransform, 0, posY, cellStep.y);
					SetChildAlongAxis(rectTransform, 1, posX, cellStep.x);
				}
			}
		}

		public override void SetLayoutHorizontal()
		{
		}

		public override void SetLayoutVertical()
		{
		}
	}
}
