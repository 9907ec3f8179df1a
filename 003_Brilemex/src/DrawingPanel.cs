/*
 * Records freehand mouse strokes on a UI panel and renders each one as a child CanvasLineRenderer.
 * A Shift+left press starts a stroke and Update appends points while the button is held. On
 * release the points are simplified, stored in Lines, and Changed is raised with every stroke.
 * Shift+right erases all strokes, and DrawStrokes rebuilds the panel from stored strokes without
 * raising Changed.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
	public sealed class DrawingPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private const float SimplificationLevel = 1f;
		private const float MindistanceForNewVertex = 1f;

		[NotNull] private readonly List<Vector2> Vertices = new();

		[NotNull] private readonly List<CanvasLineRenderer> LineRenderers = new();
		private readonly   List<Vector2[]>        Lines        = new();
		[NotNull] private readonly List<Vector2>  SimplifiedPoints = new();
		[CanBeNull] private CanvasLineRenderer LatestLineRenderer;

		private float LineThickness = 4f;

		private bool CanDraw;

		public float LineWidth {
			get => LineThickness;
			set => LineThickness = value;
		}

		public event Action<Vector2[][]> Changed;

		/// <summary>
		/// Clears all lines.
		/// </summary>
		public void ClearLines() {
			for (int i = 0; i < LineRenderers.Count; i++) {
				Destroy(LineRenderers[i].gameObject);
			}

			LineRenderers.Clear();
			Lines.Clear();
		}

		public void DrawStrokes([NotNull] IReadOnlyList<Vector2[]> lines) {
			ClearLines();

			// Lines keeps the caller's arrays by reference.
			Lines.AddRange(lines);
			foreach (Vector2[] line in Lines) {
				CanvasLineRenderer lineRenderer = CreateLine();
				lineRenderer.Points  = line;
				LineRenderers.Add(lineRenderer);
			}
		}

		public void OnPointerDown([NotNull] PointerEventData eventData) {
			if (ShouldClearAllLines() && eventData.button == PointerEventData.InputButton.Right) {
				ClearLines();
				return;
			}

			// The press point becomes the stroke's first vertex, which Update's distance check
			// needs.
			if (ShouldClearAllLines() && eventData.button == PointerEventData.InputButton.Left) {
				StartNewDrawing();
				AddVertex(eventData.position / BrilemexCanvasScaler.GetEffectiveDpi());
			}
		}

		private static bool ShouldClearAllLines() => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

		public void OnPointerUp([NotNull] PointerEventData eventData) {
			// Update may already have ended the stroke on release, leaving CanDraw false, so this
			// path then does nothing.
			if (eventData.button != PointerEventData.InputButton.Left || !CanDraw) {
				return;
			}

			AddVertex(eventData.position / BrilemexCanvasScaler.GetEffectiveDpi());
			StopNewDrawing(true);
		}

		private void AddVertex(Vector2 vertex) {
			Vertices.Add(vertex);
			// The whole vertex list is copied to the renderer on each new point, so the stroke
			// shows while it is being drawn.
			LatestLineRenderer.Points = Vertices.ToArray();
		}

		/// <summary>
		/// Creates the line object for a new drawing.
		/// </summary>
		/// <returns>The line object.</returns>
		private CanvasLineRenderer CreateLine() {
			GameObject line = new GameObject("Line");
			line.transform.SetParent(transform, false);
			line.AddComponent<CanvasRenderer>();
			line.transform.position = Vector2.zero;

			CanvasLineRenderer lineRenderer = line.AddComponent<CanvasLineRenderer>();
			lineRenderer.LineThickness = LineWidth;
			return lineRenderer;
		}

		private float GetLastDrawnLocationDiff(Vector2 a) {
			// Needs at least one vertex, because Vertices[^1] throws on an empty list.
			return (Vertices[^1]-a).magnitude;
		}

		/// <summary>
		/// Makes sure the panel cannot receive drawings when it's disabled.
		/// </summary>
		private void OnDisable() {
			CanDraw = false;
		}

		/// <summary>
		/// Makes sure no drawing is in progress when the panel is enabled.
		/// </summary>
		private void OnEnable() {
			CanDraw = false;
		}

		private void StartNewDrawing() {
			CanDraw = true;
			Vertices.Clear();
			LatestLineRenderer = CreateLine();
		}

		private void StopNewDrawing(bool invokeEvent) {
			SimplifiedPoints.Clear();
			LineUtility.Simplify(Vertices, SimplificationLevel, SimplifiedPoints);

			// A click without movement leaves two equal points, which are pushed apart by half the
			// line width each. For example, width 4 turns (10,5),(10,5) into (8,5),(12,5), so the
			// stroke has length.
			if (SimplifiedPoints.Count == 2 && SimplifiedPoints[0] == SimplifiedPoints[1]) {
				SimplifiedPoints[0] = new Vector2(SimplifiedPoints[0].x - LineWidth/2f, SimplifiedPoints[0].y);
				SimplifiedPoints[1] = new Vector2(SimplifiedPoints[1].x + LineWidth/2f, SimplifiedPoints[1].y);
			}
			// ToArray copies the points because SimplifiedPoints is cleared and refilled for the
			// next stroke.
			Lines.Add(SimplifiedPoints.ToArray());
			LatestLineRenderer.Points = Lines[^1];
			LineRenderers.Add(LatestLineRenderer);
			LatestLineRenderer = null;

			CanDraw = false;

			if (invokeEvent) {
				Changed?.Invoke(Lines.ToArray());
			}
		}

		/// <summary>
		/// If we are drawing, registers the latest drawing point.
		/// </summary>
		private void Update() {
			if (!CanDraw) {
				return;
			}

			if (Input.GetMouseButton(0)) {
				// A point is added only once the mouse is more than MindistanceForNewVertex (1)
				// from the last vertex, which keeps near-duplicate points out of the list.
				if (GetLastDrawnLocationDiff(BrilemexCanvasScaler.GetMousePositionInches()) > MindistanceForNewVertex) {
					AddVertex(BrilemexCanvasScaler.GetMousePositionInches());
				}
			} else {
				// Releasing the button ends the stroke here if Update sees it before OnPointerUp.
				StopNewDrawing(true);
			}
		}
	}
}
