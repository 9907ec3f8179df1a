/*
 * Fits a webcam image's UI element inside its parent at the texture's aspect ratio, centered and
 * as large as fits, with optional flips and quarter turns. Each frame, Update derives the ratio
 * from the assigned texture, and the AspectRatio setter reruns UpdateLayout only when that ratio
 * changes. Transformation changes, enabling, reparenting and rect-size changes also reach
 * UpdateLayout. UpdateLayout drives the RectTransform's position, rotation, scale, anchors, size
 * and pivot through a tracker, using the parent cached on enable and on reparenting. Disabling
 * releases those properties and requests a rebuild.
 */
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex.Components
{
    public sealed class WebcamComponent : UIBehaviour, ILayoutSelfController
    {
        /// <summary>
        /// Used only by Update to read its dimensions, so assigning a texture takes effect on the
        /// next frame.
        /// </summary>
        public Texture Texture { get => _texture; set => _texture = value; }
        Texture _texture;

        public float AspectRatio
        {
            get
            {
                return _ratio;
            }
            set
            {
                // Comparing first keeps the per-frame assignment from Update from redoing the
                // layout every frame.
                if (_ratio != value)
                {
                    _ratio = value;
                    UpdateLayout();
                }
            }
        }

        public VideoTransformation Transformation
        {
            get
            {
                return _transformation;
            }
            set
            {
                if (_transformation != value)
                {
                    _transformation = value;
                    UpdateLayout();
                }
            }
        }

        float _ratio = 1f;
        RectTransform _rectTransform;
        RectTransform _parentRect;
        bool _hasParent;
        DrivenRectTransformTracker _tracker;
        VideoTransformation _transformation;

        WebcamComponent() 
        { 
            
        }

        protected override void Awake()
        {
            base.Awake();
            // Cached before OnEnable, which Unity calls after Awake and which dereferences it at
            // once.
            _rectTransform = GetComponent<RectTransform>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Uses Unity's implicit Object-to-bool conversion. A parent lacking a RectTransform
            // leaves _parentRect null, so the fit uses a zero size.
            _hasParent = _rectTransform.parent;
            _parentRect = _hasParent ? _rectTransform.parent.GetComponent<RectTransform>() : null;
            UpdateLayout();
        }

        protected override void OnDisable()
        {
            // Hands the driven properties back, then queues a layout rebuild.
            _tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
            base.OnDisable();
        }

        void Update()
        {
            if (_texture != null)
            {
                // The float cast keeps the fraction, so a 1280x720 texture gives 1.777…. A repeat
                // of the same value is ignored by the setter.
                AspectRatio = (float)_texture.width / _texture.height; 
            }
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            _hasParent = _rectTransform.parent;
            _parentRect = _hasParent ? _rectTransform.parent.GetComponent<RectTransform>() : null;
            UpdateLayout();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            UpdateLayout();
        }

        void UpdateLayout()
        {
            // While inactive or unparented, settings are only stored, and OnEnable applies them.
            if (!IsActive() || !_hasParent)
            {
                return;
            }

            _tracker.Clear();
            _tracker.Add(this, _rectTransform,
                DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.AnchoredPositionY |
                DrivenTransformProperties.Rotation |
                DrivenTransformProperties.ScaleX | DrivenTransformProperties.ScaleY |
                DrivenTransformProperties.Anchors |
                DrivenTransformProperties.SizeDelta |
                DrivenTransformProperties.Pivot);

            // The quarter-turn variants all rotate -90 degrees about Z. Values outside the eight
            // listed throw.
            _rectTransform.localRotation = _transformation switch
            {
                VideoTransformation.None           => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipX          => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipY          => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipXY         => Quaternion.Euler(0, 0, 0),
                VideoTransformation.Rotate90       => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate90FlipX     => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate90FlipY => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate270      => Quaternion.Euler(0, 0, -90),
                _ => throw new UnreachableCodeException()
            };

            // The Y scale is -1 for None, FlipX, Rotate90 and Rotate90FlipX, so with no
            // transformation the image is mirrored vertically, and the FlipY variants cancel that.
            _rectTransform.localScale = _transformation switch
            {
                VideoTransformation.None           => new Vector3(1, -1, 1),
                VideoTransformation.FlipX          => new Vector3(-1, -1, 1),
                VideoTransformation.FlipY          => new Vector3(1, 1, 1),
                VideoTransformation.FlipXY         => new Vector3(-1, 1, 1),
                VideoTransformation.Rotate90       => new Vector3(1, -1, 1),
                VideoTransformation.Rotate90FlipX     => new Vector3(-1, -1, 1),
                VideoTransformation.Rotate90FlipY => new Vector3(1, 1, 1),
                VideoTransformation.Rotate270      => new Vector3(-1, 1, 1),
                _ => throw new UnreachableCodeException()
            };

            // Quarter turns put the local width along the parent's height, so the limits below are
            // swapped.
            var _quarterTurned = _transformation is VideoTransformation.Rotate90 or VideoTransformation.Rotate90FlipX or VideoTransformation.Rotate90FlipY or VideoTransformation.Rotate270;

            // Centered anchors and pivot make sizeDelta the displayed size and center the element.
            _rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            _rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            _rectTransform.pivot = new Vector2(0.5f, 0.5f);
            _rectTransform.anchoredPosition = Vector2.zero;

            var size = Vector2.zero;
            var _parentSize = _parentRect ? _parentRect.rect.size : Vector2.zero;
            var _heightLimit = _quarterTurned ? _parentSize.x : _parentSize.y;
            var _widthLimit = _quarterTurned ? _parentSize.y : _parentSize.x;

            // Largest fit at _ratio. Example: a 1280x720 feed (ratio 1.78) in a 400x600 parent
            // gives 600*1.78=1067, not below 400, so the size is 400 by 225. With a quarter turn
            // the limits are 400 and 600, and 400*1.78=711 is not below 600, so the size is 600 by
            // 337.5, which shows 337.5 wide after rotation.
            if (_heightLimit * _ratio < _widthLimit)
            {
                size.y = _heightLimit;
                size.x = size.y * this._ratio;
            }
            
            else
            {
                size.x = _widthLimit;
                size.y = size.x / this._ratio;
            }

            _rectTransform.sizeDelta = size;
        }

        /// <summary>
        /// Empty because UpdateLayout sets the rect itself.
        /// </summary>
        public void SetLayoutHorizontal()
        {
            
        }

        public void SetLayoutVertical()
        {
            
        }
    }
}
