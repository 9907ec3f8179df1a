/*
 * A UI graphic that builds an empty mesh, so it can still be hit by UI raycasts while drawing
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    [AddComponentMenu("Layout/NonDrawingGraphic")]
    public sealed class NonDrawingGraphic : MaskableGraphic
    {
        /// <summary>
        /// Material and vertex dirty calls are ignored, so the graphic never queues a redraw.
        /// </summary>
        public override void SetMaterialDirty()
        {
        }

        public override void SetVerticesDirty()
        {
        }

        protected override void OnPopulateMesh(VertexHelper vertexHelper)
        {
            vertexHelper.Clear();
        }
    }
}
