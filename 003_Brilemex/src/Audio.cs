/*
 * Draws an AudioClip's waveform into a texture or sprite, and shows one box per skeleton segment
 * in a scene. The sprite path clamps the size to the largest texture the GPU allows and then calls
 * CreateWaveformTexture. That method reads every sample into a shared static buffer, reduces runs
 * of samples to one peak amplitude per pixel column, and paints a bar for each column mirrored
 * around the middle row. SegmentVisualizer keeps one cube per skeleton segment, rebuilds them when
 * the segment count changes, and toggles their active state through Visible.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brilemex
{
	public static class WaveformRenderer
    {
        /// <summary>Destroys all parts of a Sprite and its Texture.</summary>
        public static void DestroySprite(Sprite sprite)
        {
            // Unity's bool conversion treats a destroyed Sprite like null, so an already-destroyed
            // sprite returns here too.
            if (!sprite)
                return;

            // Destroying a Sprite does not free its Texture, so the texture is read first and
            // destroyed separately.
            Texture2D texture = sprite.texture;
            Object.Destroy(sprite);
            if (texture)
                Object.Destroy(texture);
        }

        /// <summary>Creates a white-on-transparent Sprite representing the waveform of an AudioClip.</summary>
        public static Sprite CreateWaveformSprite(AudioClip clip, float top, float bottom)
        {
            int width = Mathf.RoundToInt(top);
            int height = Mathf.RoundToInt(bottom);
            // The background has zero alpha, and the RGBA32 format keeps that transparency.
            return CreateSprite(clip, width, height, Color.white, new Color(0f, 0f, 0f, 0f));
        }

        /// <summary>Creates a Sprite representing the pixel data from an AudioClip.</summary>
        public static Sprite CreateSprite(AudioClip clip, int top, int bottom, Color fg, Color bg)
        {
            top = Math.Min(top, SystemInfo.maxTextureSize);
            bottom = Math.Min(bottom, SystemInfo.maxTextureSize);
            // The rect covers the whole texture, the pivot is centred, there are 100 pixels per
            // unit, and a 4-pixel border is set on every side.
            return Sprite.Create(CreateWaveformTexture(clip, top, bottom, fg, bg), new Rect(0f, 0f, top, bottom), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect, new Vector4(4, 4, 4, 4));
        }

        /// <summary>Creates a Texture2D representing the pixel data from an AudioClip.</summary>
        public static Texture2D CreateWaveformTexture(AudioClip clip, int width, int height, Color fg, Color bg)
        {
            width = Math.Min(width, SystemInfo.maxTextureSize);
            height = Math.Min(height, SystemInfo.maxTextureSize);
            // The true argument asks for a mipmap chain.
            Texture2D field = new Texture2D(width, height, TextureFormat.RGBA32, true)
            {
                filterMode = FilterMode.Bilinear,
            };
            Texture2D texture2D = field;

            // Get all sample data from clip
            if (clipSamples.Length < clip.samples * clip.channels)
                clipSamples = new float[clip.samples * clip.channels];
            // GetData fills the buffer from offset 0 with interleaved samples from all channels.
            clip.GetData(clipSamples, 0);
            // Width must be above zero, or this integer division throws. The +1 keeps the number
            // of buckets at width or below. For example, 44100 samples in 2 channels at width 256
            // gives 88200/256+1 = 345, which makes 256 buckets.
            int fractionalSample = clip.samples * clip.channels / width + 1;

            int sample = 0;
            for (int i = 0; i < clip.samples * clip.channels; i += fractionalSample)
            {
                // Get the sample with the highest amplitude
                sampleAmplitudes[sample] = 0f;
                for (int j = 0; j < fractionalSample; j++)
                {
                    // Math.Min clamps reads in the last, shorter bucket to the final sample.
                    float amplitude = Mathf.Abs(clipSamples[Math.Min(i + j, clip.samples * clip.channels - 1)]);
                    sampleAmplitudes[sample] = Mathf.Max(amplitude, sampleAmplitudes[sample]);
                }
                sample++;
            }

            // Fill background
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    texture2D.SetPixel(x, y, bg);
                }
            }

            // Make a bar for each amplitude
            for (int x = 0; x < width; x++)
            {
                // The bar's half-height is the peak amplitude times height. With an amplitude of
                // 0.25 and a height of 100, y runs from 0 to 25, filling rows 25 through 75.
                for (int y = 0; y <= sampleAmplitudes[x] * height; y++)
                {
                    texture2D.SetPixel(x, (height / 2) + y, fg);
                    texture2D.SetPixel(x, (height / 2) - y, fg);
                }
            }

            // Apply uploads the SetPixel changes to the GPU. Without it, the texture would show
            // none of the drawing.
            texture2D.Apply();
            return texture2D;
        }

        /// <summary>Sets all outer pixels to the color specified, with rounded corners.</summary>
        private static void SetBoundaryPixels(int w, int h, Texture2D texture, Color color)
        {
            // Set outer pixels
            for (int x = 0; x < w; x++)
            {
                // The top and bottom rows are filled first, then the left and right columns. Both
                // w and h must be at least 2 for the corner writes below.
                texture.SetPixel(x, 0, color);
                texture.SetPixel(x, h - 1, color);
            }
            for (int y = 0; y < h; y++)
            {
                texture.SetPixel(0, y, color);
                texture.SetPixel(w - 1, y, color);
            }

            // Round off each corner
            texture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0f));
            // At each corner, the corner pixel and its two edge neighbours become transparent and
            // the diagonal inner pixel takes the colour, giving a one-pixel bevel.
            texture.SetPixel(1, 0, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(0, 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(1, 1, color);

            texture.SetPixel(w - 1, h - 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 2, h - 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 1, h - 2, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 2, h - 2, color);

            texture.SetPixel(w - 1, 0, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 2, 0, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 1, 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(w - 2, 1, color);

            texture.SetPixel(0, h - 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(1, h - 1, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(0, h - 2, new Color(0f, 0f, 0f, 0f));
            texture.SetPixel(1, h - 2, color);
        }

        // Stores all amplitudes of the clip.
        private static readonly float[] sampleAmplitudes = new float[SystemInfo.maxTextureSize];

        // Stores all sample data from the clip.
        private static float[] clipSamples = new float[0];
    }

	/// <summary>Shows a capsule for each segment of a skeleton.</summary>
	public sealed class SegmentVisualizer
    {
        /// <summary>
        /// A null parent puts the cubes at the scene root, because SetParent accepts null.
        /// </summary>
        [CanBeNull]
        private readonly Transform parent;

        [ItemNotNull]
        private IReadOnlyList<MeshRenderer> capsules;

        /// <summary>
        /// This is the requested visibility. New cubes take it when they are created, so they match
        /// whatever Visible last set.
        /// </summary>
        private bool active;

        /// <summary>Initializes a new instance of the <see cref="SegmentVisualizer"/> class.</summary>
        public SegmentVisualizer([CanBeNull] Transform parent)
        {
            this.parent = parent;
        }

        /// <summary>Gets or sets whether the capsules are shown.</summary>
        public bool Visible
        {
            get => active;
            set
            {
                // Show and Hide run only when visibility actually changes, and the new value is
                // stored after the transition.
                if (!active && value)
                    Show();
                if (active && !value)
                    Hide();
                active = value;
            }
        }

        /// <summary>Creates one capsule per segment when needed and moves the capsules toward the positions of the confident segments.</summary>
        public void UpdateSegments(IHumanoidSkeleton pose, float interpolation)
        {
            // The cubes are rebuilt whenever the pose's segment count differs from the current
            // array.
            if (capsules == null || capsules.Count != pose.Count)
            {
                MeshRenderer[] newCapsules = new MeshRenderer[pose.Count];
                for (int i = 0; i < pose.Count; i++)
                {
                    // A cube primitive is scaled to 0.1 and named after its segment.
                    GameObject capsule = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    capsule.name = pose.Name(i);
                    capsule.transform.SetParent(parent, false);
                    capsule.SetActive(active);
                    capsule.transform.localScale = Vector3.one * 0.1f;
                    newCapsules[i] = capsule.GetComponent<MeshRenderer>();
                }
                capsules = newCapsules;
            }
            // An interpolation of exactly 1 snaps straight to the target positions.
            if (interpolation == 1f)
            {
                for (int j = 0; j < pose.Count; j++)
                {
                    // Segments with zero visibility keep their last position.
                    if (pose[j].Visibility > 0f)
                        capsules[j].transform.localPosition = pose[j].Position;
                }
            }
            else
            {
                for (int k = 0; k < pose.Count; k++)
                {
                    // Lerp moves each cube a fraction of the way toward its target. For example,
                    // from x=0 toward x=1 at 0.25, it moves to 0.25. Segments with zero visibility
                    // stay where they are.
                    if (pose[k].Visibility > 0f)
                        capsules[k].transform.localPosition = Vector3.Lerp(capsules[k].transform.localPosition, pose[k].Position, interpolation);
                }
            }
        }

        /// <summary>Hides the capsules.</summary>
        private void Hide()
        {
            // Before the first UpdateSegments call there are no cubes, so Hide and Show do
            // nothing.
            if (capsules == null)
                return;

            for (int i = 0; i < capsules.Count; i++)
            {
                capsules[i].gameObject.SetActive(false);
            }
        }

        /// <summary>Shows the capsules.</summary>
        private void Show()
        {
            if (capsules == null)
                return;

            for (int i = 0; i < capsules.Count; i++)
            {
                capsules[i].gameObject.SetActive(true);
            }
        }
    }
}
