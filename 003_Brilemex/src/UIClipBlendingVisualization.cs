/*
 * Draws a red blend indicator over a clip rectangle as a mesh: a background quad from where the
 * left target's overlap ends to where the right target's begins, plus a triangle marker at each
 * overlap edge. OnPopulateMesh computes the edges from the anchored positions of this rect and the
 * two targets, keeping the left x of each line in fields. Update later forwards those two x values
 * to the content size controller, once per rebuild, through a flag that OnPopulateMesh sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class UIClipBlendingVisualization : MaskableGraphic
    {
        public RectTransform LeftClipTarget;
        public RectTransform RightClipTarget;

        /// <summary>
        /// These are offsets applied around each overlap edge. With the defaults, the background
        /// starts at edge+1.25 and the left marker's right side sits at edge+0.25.
        /// </summary>
        public float OverlapLeft = .5f;
        public float OverlapRight = .75f;

        private readonly UIVertex[] backgroundVertices = new UIVertex[4];
        private readonly UIVertex[] line1Vertices = new UIVertex[4];
        private readonly UIVertex[] line2Vertices = new UIVertex[4];

        [SerializeField] private UIClipContentSizeController contentSizeController;
        /// <summary>
        /// Set at the end of every mesh rebuild and cleared once Update has passed the edges on.
        /// </summary>
        private bool shouldUpdateScrollSize;
        /// <summary>
        /// Kept as fields rather than locals because Update reads their x values after the mesh is
        /// built.
        /// </summary>
        private Vector3 line1Left;
        private Vector3 line2Left;

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Vector3 line1Right;
            Vector3 line1LeftBelow;
            Vector3 line1RightBelow;
            Vector3 line1RightAbove;
            Vector3 circleLeft;
            Vector3 circleRight;
            Vector3 circleRightBelow;
            Vector3 circleRightAbove;

            // Turns the unit square into the rect's local corners around its pivot: width 200,
            // height 40 and pivot (0.5,0.5) give leftBottom (-100,-20) and rightUpper (100,20).
            Vector2 leftBottom = Vector2.zero;
            Vector2 rightUpper = Vector2.zero;

            leftBottom.x = 0;
            leftBottom.y = 0;
            rightUpper.x = 1;
            rightUpper.y = 1;

            leftBottom.x -= rectTransform.pivot.x;
            leftBottom.y -= rectTransform.pivot.y;
            rightUpper.x -= rectTransform.pivot.x;
            rightUpper.y -= rectTransform.pivot.y;

            leftBottom.x *= rectTransform.rect.width;
            leftBottom.y *= rectTransform.rect.height;
            rightUpper.x *= rectTransform.rect.width;
            rightUpper.y *= rectTransform.rect.height;

            // Clearing first drops the previous mesh, so each rebuild draws only the three quads
            // below.
            vh.Clear();

            // True when the left target's right edge reaches this rect's anchored x and the target
            // starts left of it. For a target at 0 with width 150 and this rect at 100, the
            // overlap edge is e=50 and, with the default offsets, line1Left.x = 51.25.
            if (LeftClipTarget != null &&
                LeftClipTarget.anchoredPosition.x + LeftClipTarget.rect.width - rectTransform.anchoredPosition.x >= 0 &&
                rectTransform.anchoredPosition.x > LeftClipTarget.anchoredPosition.x)
            {
                line1Left = new Vector3(
                    LeftClipTarget.anchoredPosition.x +
                    LeftClipTarget.rect.width -
                    rectTransform.anchoredPosition.x +
                    OverlapRight +
                    OverlapLeft,
                    leftBottom.y);
                line1Right = new Vector3(
                    LeftClipTarget.anchoredPosition.x +
                    LeftClipTarget.rect.width -
                    rectTransform.anchoredPosition.x +
                    OverlapRight +
                    OverlapLeft, rightUpper.y);
                line1LeftBelow = new Vector3(
                    leftBottom.x +
                    OverlapRight, rightUpper.y);
                line1RightBelow = new Vector3(
                    LeftClipTarget.anchoredPosition.x +
                    LeftClipTarget.rect.width -
                    rectTransform.anchoredPosition.x +
                    OverlapRight -
                    OverlapLeft, rightUpper.y);
                line1RightAbove = new Vector3(
                    LeftClipTarget.anchoredPosition.x +
                    LeftClipTarget.rect.width -
                    rectTransform.anchoredPosition.x +
                    OverlapRight -
                    OverlapLeft, leftBottom.y);
            }
            else
            {
                // Without a left overlap, the background starts at the rect's own left edge and
                // the marker collapses to the origin, drawing nothing visible.
                line1Left = new Vector3(leftBottom.x, leftBottom.y);
                line1Right = new Vector3(leftBottom.x, rightUpper.y);
                line1LeftBelow = Vector3.zero;
                line1RightBelow = Vector3.zero;
                line1RightAbove = Vector3.zero;
            }

            // The subtraction reduces to the right target's x minus this rect's x, so the test
            // asks whether the right target starts inside this rect. This rect at 100 with width
            // 200 and a target at 250 give 150, so circleLeft.x = 148.75 and circleRight.x =
            // 149.75.
            if (RightClipTarget != null &&
                rectTransform.rect.width - (
                    rectTransform.anchoredPosition.x +
                    rectTransform.rect.width -
                    RightClipTarget.anchoredPosition.x) <= rectTransform.rect.width &&
                rectTransform.anchoredPosition.x < RightClipTarget.anchoredPosition.x)
            {
                circleLeft = new Vector3(
                    rectTransform.rect.width - (
                        rectTransform.anchoredPosition.x +
                        rectTransform.rect.width -
                        RightClipTarget.anchoredPosition.x) -
                    OverlapRight -
                    OverlapLeft, rightUpper.y);
                line2Left = new Vector3(
                    rectTransform.rect.width - (
                        rectTransform.anchoredPosition.x +
                        rectTransform.rect.width -
                        RightClipTarget.anchoredPosition.x) -
                    OverlapRight -
                    OverlapLeft, leftBottom.y);
                circleRight = new Vector3(
                    rectTransform.rect.width - (
                        rectTransform.anchoredPosition.x +
                        rectTransform.rect.width -
                        RightClipTarget.anchoredPosition.x) -
                    OverlapRight +
                    OverlapLeft, leftBottom.y);
                circleRightAbove = new Vector3(
                    rectTransform.rect.width - (
                        rectTransform.anchoredPosition.x +
                        rectTransform.rect.width -
                        RightClipTarget.anchoredPosition.x) -
                    OverlapRight +
                    OverlapLeft, rightUpper.y);
                circleRightBelow = new Vector3(
                    rightUpper.x -
                    OverlapRight,
                    leftBottom.y);
            }
            else
            {
                // Without a right overlap, the background ends at the rect's right edge and the
                // right marker collapses to the origin.
                circleLeft = new Vector3(rightUpper.x, rightUpper.y);
                line2Left = new Vector3(rightUpper.x, leftBottom.y);
                circleRight = Vector3.zero;
                circleRightAbove = Vector3.zero;
                circleRightBelow = Vector3.zero;
            }

            // AddUIVertexQuad splits four vertices into triangles 0-1-2 and 2-3-0, so the corners
            // go around the quad: bottom-left, top-left, top-right, bottom-right. Every vertex is
            // hard-set to red.
            backgroundVertices[0] = new UIVertex
            {
                position = line1Left,
                color = Color.red
            };
            backgroundVertices[1] = new UIVertex
            {
                position = line1Right,
                color = Color.red
            };
            backgroundVertices[2] = new UIVertex
            {
                position = circleLeft,
                color = Color.red
            };
            backgroundVertices[3] = new UIVertex
            {
                position = line2Left,
                color = Color.red
            };

            line2Vertices[0] = new UIVertex
            {
                position = circleRight,
                color = Color.red
            };
            line2Vertices[1] = new UIVertex
            {
                position = circleRightAbove,
                color = Color.red
            };
            line2Vertices[2] = new UIVertex
            {
                position = circleRightBelow,
                color = Color.red
            };
            // Repeating the last vertex turns this quad into a single triangle: circleRight,
            // circleRightAbove, circleRightBelow.
            line2Vertices[3] = line2Vertices[2];

            line1Vertices[1] = new UIVertex
            {
                position = line1LeftBelow,
                color = Color.red
            };
            // Likewise, the first vertex is repeated, leaving the triangle line1LeftBelow,
            // line1RightBelow, line1RightAbove.
            line1Vertices[0] = line1Vertices[1];
            line1Vertices[2] = new UIVertex
            {
                position = line1RightBelow,
                color = Color.red
            };
            line1Vertices[3] = new UIVertex
            {
                position = line1RightAbove,
                color = Color.red
            };

            vh.AddUIVertexQuad(backgroundVertices);
            vh.AddUIVertexQuad(line2Vertices);
            vh.AddUIVertexQuad(line1Vertices);

            shouldUpdateScrollSize = true;
        }

        private void Update()
        {
            // Outside play mode nothing is forwarded and the flag stays set.
            if (!Application.isPlaying)
            {
                return;
            }

            if (shouldUpdateScrollSize)
            {
                // Requires contentSizeController to be assigned, and passes the background's left
                // and right x values from the last rebuild.
                contentSizeController.UpdateIndicator(line1Left.x, line2Left.x);
                shouldUpdateScrollSize = false;
            }
        }
    }
}
