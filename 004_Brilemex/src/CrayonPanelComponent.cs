/*
 * Builds a screen-space overlay UI at runtime. On Start it turns its own GameObject into a
 * pixel-perfect canvas with event handling and raycasting, and parents a new CrayonPanel under it.
 * It then moves a CrayonStep value forward or back as the panel's Next and Back buttons are
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class CrayonPanelComponent : MonoBehaviour
	{
		void Start()
		{
			var canvas = gameObject.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.pixelPerfect = true;
			gameObject.AddComponent<EventSystem>();
			gameObject.AddComponent<StandaloneInputModule>();
			gameObject.AddComponent<BaseInput>();
			gameObject.AddComponent<GraphicRaycaster>();
			
			var panel = new CrayonPanel();

			var state = new CrayonState(s => "TODO");

			panel.Transform.SetParent(transform, worldPositionStays: false);

			panel.PreviewImagePressed += (Vector2 normalizedPosition) =>
			{

			};

			panel.PointIconPressed += (int _) =>
			{
				
			};

			panel.Scrubbed.AddListener((float _) =>
			{
				
			});

			panel.RemoveObjectPressed += (int _) =>
			{
				
			};

			var step = CrayonStep.Step1PickInitialFrame;

			// Both lambdas capture the same local, so Next and Back share one step counter that
			// outlives Start.
			panel.Next.Pressed += () => step++;
			panel.Back.Pressed += () => step--;
		}
    }
}
