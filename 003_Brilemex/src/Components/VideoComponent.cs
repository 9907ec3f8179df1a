/*
 * Keeps a UI element at a fixed aspect ratio inside its parent, centered and as large as fits,
 * with optional flips and quarter turns. Setting AspectRatio or Transformation, enabling,
 * reparenting and rect-size changes all lead into UpdateLayout. UpdateLayout takes over the
 * RectTransform's position, rotation, scale, anchors, size and pivot through a tracker. It reads
 * the parent RectTransform cached on enable and on reparenting. Disabling hands those properties
 * back and requests a layout rebuild.
 */
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex.Components
{
    public sealed class VideoComponent : UIBehaviour, ILayoutSelfController
    {
        public float AspectRatio
        {
            get
            {
                return _ratio;
            }
            set
            {
                // The layout is recomputed only on a real change. While the component is disabled
                // or unparented the value is just stored, and OnEnable applies it later.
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
        /// <summary>
        /// Marks the RectTransform properties this component controls. It is cleared and refilled
        /// on every layout pass.
        /// </summary>
        DrivenRectTransformTracker _tracker;
        VideoTransformation _transformation;

        VideoComponent()
        {
            
        }

        protected override void Awake()
        {
            base.Awake();
            // Cached here because Unity calls Awake before OnEnable, and OnEnable dereferences it
            // at once.
            _rectTransform = GetComponent<RectTransform>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Uses Unity's implicit Object-to-bool conversion. A parent without a RectTransform
            // leaves _parentRect null, and the fit then works against a zero size.
            _hasParent = _rectTransform.parent;
            _parentRect = _hasParent ? _rectTransform.parent.GetComponent<RectTransform>() : null;
            UpdateLayout();
        }

        protected override void OnDisable()
        {
            // Releases the driven properties before going inactive, then queues a rebuild so other
            // layout code can size the rect again.
            _tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
            base.OnDisable();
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

            // Every quarter-turn variant rotates -90 degrees about Z. Rotate270 gets its extra
            // half turn from the scale below, since negating both X and Y equals a 180-degree
            // turn, for a net +90. Values outside the eight listed throw.
            _rectTransform.localRotation = _transformation switch
            {
                VideoTransformation.None     => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipX    => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipY    => Quaternion.Euler(0, 0, 0),
                VideoTransformation.FlipXY   => Quaternion.Euler(0, 0, 0),
                VideoTransformation.Rotate90 => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate90FlipX => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate90FlipY => Quaternion.Euler(0, 0, -90),
                VideoTransformation.Rotate270 => Quaternion.Euler(0, 0, -90),
                _ => throw new UnreachableCodeException()
            };

            _rectTransform.localScale = _transformation switch
            {
                VideoTransformation.None     => new Vector3(1, 1, 1),
                VideoTransformation.FlipX    => new Vector3(-1, 1, 1),
                VideoTransformation.FlipY    => new Vector3(1, -1, 1),
                VideoTransformation.FlipXY   => new Vector3(-1, -1, 1),
                VideoTransformation.Rotate90 => new Vector3(1, 1, 1),
                VideoTransformation.Rotate90FlipX => new Vector3(-1, 1, 1),
                VideoTransformation.Rotate90FlipY => new Vector3(1, -1, 1),
                VideoTransformation.Rotate270 => new Vector3(-1, -1, 1),
                _ => throw new UnreachableCodeException()
            };

            // In a quarter turn the element's local width lies along the parent's height, so the
            // two limits below are swapped.
            var _quarterTurned = _transformation is VideoTransformation.Rotate90 or VideoTransformation.Rotate90FlipX or VideoTransformation.Rotate90FlipY or VideoTransformation.Rotate270;

            // Centered anchors and pivot make sizeDelta the exact size and keep the element
            // centered in its parent.
            _rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            _rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            _rectTransform.pivot = new Vector2(0.5f, 0.5f);
            _rectTransform.anchoredPosition = Vector2.zero;

            var size = Vector2.zero;
            var _parentSize = _parentRect ? _parentRect.rect.size : Vector2.zero;
            var _heightLimit = _quarterTurned ? _parentSize.x : _parentSize.y;
            var _widthLimit = _quarterTurned ? _parentSize.y : _parentSize.x;

            // Picks the largest rectangle of ratio _ratio inside the limits. Example: a parent of
            // 800x600 with ratio 16/9 gives 600*1.78=1067, which is not below 800, so the size is
            // 800 by 450. With a quarter turn the limits become 600 and 800, giving 600 by 337.5,
            // which spans 337.5 wide on screen.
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
        /// UpdateLayout sets the rect directly, so the layout system's per-axis callbacks have
        /// nothing to do.
        /// </summary>
        public void SetLayoutHorizontal()
        {
            
        }

        public void SetLayoutVertical()
        {
            
        }
    }
}
