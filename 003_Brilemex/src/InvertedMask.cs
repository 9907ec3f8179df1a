using UnityEngine;
using UnityEngine.UI;

#nullable disable

namespace Brilemex
{
    public sealed class InvertedMask : Image
    {
        private static readonly int stencilCompProperty = Shader.PropertyToID("_StencilComp");

        private Material baseMaterial;
        private Material invertedMaterial;

        public override Material materialForRendering
        {
            get
            {
                // The stencil change goes on a copy so it doesn't alter the shared base material;
                // the copy is made again only when the base material changes.
                var source = base.materialForRendering;
                if (source != baseMaterial)
                {
                    if (invertedMaterial != null)
                        Destroy(invertedMaterial);
                    baseMaterial = source;
                    invertedMaterial = new Material(source);
                    // Drawing only where the stencil differs shows this image outside the masked area
                    // instead of inside it.
                    invertedMaterial.SetInt(stencilCompProperty, (int) UnityEngine.Rendering.CompareFunction.NotEqual);
                }
                return invertedMaterial;
            }
        }

        protected override void OnDestroy()
        {
            if (invertedMaterial != null)
                Destroy(invertedMaterial);
            base.OnDestroy();
        }
    }
}
