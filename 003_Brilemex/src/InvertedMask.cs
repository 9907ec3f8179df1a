using UnityEngine;
using UnityEngine.UI;

#nullable disable

namespace Brilemex
{
    public sealed class InvertedMask : Image
    {
        private static readonly int stencilCompProperty = Shader.PropertyToID("_StencilComp");

        public override Material materialForRendering
        {
            get
            {
                // A new material is built on every read so the stencil change doesn't alter the
                // shared base material.
                var result = new Material(base.materialForRendering);
                // Drawing only where the stencil differs shows this image outside the masked area
                // instead of inside it.
                result.SetInt(stencilCompProperty, (int) UnityEngine.Rendering.CompareFunction.NotEqual);
                return result;
            }
        }
    }
}
