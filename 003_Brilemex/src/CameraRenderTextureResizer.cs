/*
 * Keeps a render texture sized to the world-space extent of this UI element's RectTransform, so a
 * camera can draw into it at matching resolution. Attach adds the component, creates the texture
 * and sizes it. Rect changes and re-enabling only set a flag, which LateUpdate consumes with one
 * resize. Each resize releases and recreates the texture, then renders the camera if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    public sealed class CameraRenderTextureResizer : UIBehaviour
    {
        private bool _mustManuallyUpdate;

        public RenderTexture TargetTexture { get; private set; }
        public Camera        TargetCamera  { get; set; }

        public static CameraRenderTextureResizer Attach(GameObject recipient)
        {
            var result = recipient.AddComponent<CameraRenderTextureResizer>();
            // The 500x500 size is only a starting value; ResizeTexture replaces it with the rect
            // size when the object is active and the rect has a positive extent.
            result.TargetTexture = new RenderTexture(500, 500, 24, UnityEngine.Experimental.Rendering.GraphicsFormat.B10G11R11_UFloatPack32)
            {
                name            = result.name,
                dimension       = UnityEngine.Rendering.TextureDimension.Tex2D,
                antiAliasing    = 4,
                useMipMap       = true,
                autoGenerateMips = true,
                useDynamicScale = true,
                wrapMode        = TextureWrapMode.Clamp,
                filterMode      = FilterMode.Point
            };
            result.TargetTexture.Create();
            result.ResizeTexture();
            return result;
        }

        protected override void Awake()
        {
            base.Awake();
            ResizeTexture();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _mustManuallyUpdate = true;
        }

        protected override void OnDestroy()
        {
            // The component created this texture, so it releases the GPU memory and also destroys
            // the texture object.
            if (TargetTexture)
            {
                TargetTexture.Release();
                Destroy(TargetTexture);
            }
        }

        /// <summary>
        /// Only flags the change; the resize runs in LateUpdate, so several changes within one
        /// frame cause a single resize.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            _mustManuallyUpdate = true;
        }

        private void LateUpdate()
        {
            if (!_mustManuallyUpdate)
                return;

            _mustManuallyUpdate = false;
            ResizeTexture();
        }

        public void ResizeTexture()
        {
            if (!gameObject.activeInHierarchy)
                return;

            if (TargetTexture == null)
                return;

            ((RectTransform) transform).GetWorldCorners(_corners);
            // Corners 0 and 2 are the bottom-left and top-right corners. For example, corners at
            // (10,20) and (310.7,220) give 300x200, because the cast truncates fractions.
            var width  = (int) (_corners[2].x - _corners[0].x);
            var height = (int) (_corners[2].y - _corners[0].y);

            if (width <= 0 || height <= 0)
                return;

            // Skips the resize when the size is unchanged and the texture still exists, which
            // avoids a needless release and re-render.
            if (TargetTexture.width == width && TargetTexture.height == height && TargetTexture.IsCreated())
                return;

            // A RenderTexture's size can only be changed while it is released, so Release must
            // come before width and height are set.
            TargetTexture.Release();
            TargetTexture.width  = width;
            TargetTexture.height = height;
            TargetTexture.Create();
            TargetCamera?.Render();
        }

        private readonly Vector3[] _corners = new Vector3[4];
    }   
}
