/*
 * Draws an outline around a UI graphic by adding eight offset, tinted copies of its mesh (four
 * diagonals, two horizontal, two vertical) beneath the original. ModifyMesh reads the vertex
 * stream and scales the distance for best-fit text. It then runs eight shadow passes over one
 * shared list and writes the triangles back. The property setters mark the graphic's vertices
 * dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public sealed class NicerOutline : BaseMeshEffect
	{
		[SerializeField] private Color _EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] private Vector2 _EffectDistance = new Vector2(1f, -1f);
		[SerializeField] private bool _UseGraphicAlpha = true;
		private readonly List<UIVertex> _Verts = new List<UIVertex>();

		public Color OutlineColor
		{
			get => _EffectColor; set
			{
				_EffectColor = value;

				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		public Vector2 EffectDistance
		{
			get => _EffectDistance; set
			{
				// Each axis is clamped to [-600, 600] before the comparison, so a value equal to
				// the current one after clamping does not dirty the mesh.
				if (value.x > 600f)
				{
					value.x = 600f;
				}

				if (value.x < -600f)
				{
					value.x = -600f;
				}

				if (value.y > 600f)
				{
					value.y = 600f;
				}

				if (value.y < -600f)
				{
					value.y = -600f;
				}

				if (_EffectDistance == value)
				{
					return;
				}

				_EffectDistance = value;

				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		public bool UseGraphicAlpha
		{
			get => _UseGraphicAlpha; set
			{
				_UseGraphicAlpha = value;

				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!this.IsActive())
			{
				return;
			}

			_Verts.Clear();

			vh.GetUIVertexStream(_Verts);

			var text = GetComponent<Text>();
			var scale = 1f;

			if (text && text.resizeTextForBestFit)
			{
				// Shrinks the offset in proportion to the best-fit font size. For example, a size
				// of 20 with a max of 41 gives 20/40 = 0.5, so a (1, -1) distance becomes (0.5,
				// -0.5).
				scale = text.cachedTextGenerator.fontSizeUsedForBestFit / (float)(text.resizeTextMaxSize - 1);
			}

			var distanceX = _EffectDistance.x * scale;
			var distanceY = _EffectDistance.y * scale;

			// Each pass turns the range [start, end) into shadow copies and appends the originals
			// after it, and the next pass starts at those appended originals. With N vertices, the
			// first pass shades 0..N-1 and appends originals at N..2N-1, the second pass shades
			// N..2N-1, and so on.
			int start = 0;
			int end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, distanceX, distanceY);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, distanceX, -distanceY);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, -distanceX, distanceY);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, -distanceX, -distanceY);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, distanceX, 0f);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, -distanceX, 0f);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, 0f, distanceY);

			start = end;
			end  = _Verts.Count;
			ApplyShadowZeroAlloc(_Verts, _EffectColor, start, _Verts.Count, 0f, -distanceY);

			// The final stream holds 9N vertices, with the unshifted originals last so they are
			// drawn over the outline.
			vh.Clear();
			vh.AddUIVertexTriangleStream(_Verts);
		}

		private void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			// Reserving twice the current count up front lets the pass append its at most Count
			// copies without the list growing mid-loop.
			var neededCpacity = verts.Count * 2;

			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;

			ApplyShadow(verts, color, start, end, x, y);
		}

		private void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			int n = verts.Count * 2;

			if (verts.Capacity < n)
				verts.Capacity = n;

			UIVertex vt;

			for (int i = start; i < end; ++i) {
				vt = verts[i];

				// The untouched vertex is appended before it is changed, and the slot at i is then
				// overwritten with the shifted, recoloured copy.
				verts.Add(vt);

				Vector3 v = vt.position;

				v.x += x;
				v.y += y;
				vt.position = v;

				var newColor = color;

				if (_UseGraphicAlpha) {
					// Multiplies the outline alpha by the vertex alpha. For example, 128 with a
					// vertex alpha of 255 stays 128, and with a vertex alpha of 0 it becomes 0.
					newColor.a = (byte)((newColor.a * vt.color.a) / 255);
				}

				vt.color = newColor;
				verts[i] = vt;
			}
		}
	}
}
