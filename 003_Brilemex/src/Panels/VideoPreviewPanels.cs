using System;
using System.IO;
using Brilemex.Components;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex.Panels {
	/// <summary>
	///   Provides panels for previewing a video and its camera settings.
	/// </summary>
	public static class VideoPreviewPanels {
		/// <summary>
		///   Creates a view of the video preview.
		/// </summary>
		/// <param name="project">The current project.</param>
		/// <param name="playback">The video playback controller.</param>
		/// <param name="video">Function to get the video being previewed.</param>
		/// <param name="take">Function to get the take being previewed, if any.</param>
		/// <returns>A new view.</returns>
		public static IPanelBuilder BuildVideoPreview(
			CurrentProject project,
			IVideoPlayback playback,
			Func<VideoAnimationAsset> video,
			Func<PlayableTake> take = null
		) {
			// Kept outside the builder lambdas so the gear button and the flyout read and write
			// one shared open flag. It starts closed each time this preview is built.
			StateCell<Boolean> settingsVisible = new StateCell<Boolean>(false, null, null);
			// Header row first, then the preview area. Each row's conditions take the video from
			// the getter on every evaluation, so a relinked or swapped asset shows up without
			// rebuilding.
			return new VerticalStackBuilder(
				alignment: TextAnchor.UpperCenter,
				spacing: 0f,
				children: () => new IPanelBuilder[] {
					new HorizontalStackPanel(
						children: () => new IPanelBuilder[] {
							new ConditionalPanel(
								() => !File.Exists(video().Path),
								new FramedPanel(
									new LabelPanel("20x20 Warning", null),
									30f,
									30f,
									TextAnchor.MiddleCenter,
									null,
									"Video file not found! Relink from this video's Take settings."
								)
							),
							new TextPanel(
								() => video().FileName,
								12,
								TextAlignmentOptions.Capline,
								TextWrappingModes.NoWrap
							).Tooltip(video().FileName),
							new SpacerBuilder(10f),
							new ConditionalPanel(
								() => File.Exists(video().Path),
								new ConditionalPanel(
									() => take?.Invoke() != null,
									new HorizontalStackPanel(
										children: () => new IPanelBuilder[] {
											new TogglePanel(
												offName: "VolumeOff",
												offTooltip: "Unmute",
												onName: "VolumeOn",
												onTooltip: "Mute",
												getter: () => video().Muted,
												setter: value => video().Muted = value
											),
											new ButtonPanel(
												name: "Flip",
												tooltip: "Flip",
												action: () => take?.Invoke()?.NotifyStarted()
											),
											new ButtonPanel(
												name: "RotateRight",
												tooltip: "Rotate",
												action: () => take?.Invoke()?.NotifyStopped()
											),
											new ConditionalPanel(
												() => (Boolean)Settings.EnableDebugUI,
												new FlyoutToggle(
													new ButtonPanel(
														name: "Gear",
														tooltip: "Settings",
														action: () => settingsVisible.Value = !FlyoutContainer.IsOpen
													),
													() => (Boolean)settingsVisible,
													value => settingsVisible.Value = value,
													new FramedPanel(
														new VerticalStackBuilder(
															children: () => GetSettings(video()),
															alignment: TextAnchor.UpperCenter,
															spacing: 10f,
															backgroundColor: new Color32(21, 21, 21, 255)
														),
														Single.PositiveInfinity,
														Single.PositiveInfinity,
														TextAnchor.MiddleCenter,
														new Color32(73, 73, 73, 255),
														null
													).WithPadding(1),
													TextAnchor.LowerCenter
												)
											),
										},
										alignment: TextAnchor.MiddleCenter,
										spacing: 10f,
										backgroundColor: null
									).WithPadding(0)
								)
							),
							new ButtonControl(
								"Relink",
								() => project.RelinkVideo(video()),
								"",
								ButtonControl.ButtonTheme.Dark,
								true,
								null
							),
						},
						alignment: TextAnchor.MiddleCenter,
						spacing: 10f,
						backgroundColor: Color.black
					).WithPadding(5),
					new ConditionalPanel(
						() => (Boolean)Settings.VTuberMode,
						new FramedPanel(
							TextPanel.Description("Video preview disabled.\n\nVideo preview can be enabled in the menu settings."),
							Single.PositiveInfinity,
							Single.PositiveInfinity,
							TextAnchor.MiddleCenter,
							new Color32(72, 72, 72, 255),
							null
						).WithPadding(10),
						new FramedPanel(
							new ConditionalPanel(
								() => File.Exists(video().Path),
								new VideoPreviewElement(playback, video, take),
								new TextPanel("File not found.", 12, TextAlignmentOptions.Capline, TextWrappingModes.NoWrap)
							),
							Single.PositiveInfinity,
							Single.PositiveInfinity,
							TextAnchor.MiddleCenter,
							Color.black,
							null
						)
					),
				}
			).SetPadding(0);
		}

		/// <summary>
		///   Gets the settings for the current video.
		/// </summary>
		/// <returns>A new view.</returns>
		private static IPanelBuilder[] GetSettings(VideoAnimationAsset video) => new IPanelBuilder[] {
			new TextPanel("Intrinsics", 12, TextAlignmentOptions.Capline, TextWrappingModes.NoWrap),
			TextPanel.Description(() => video.Intrinsics.ToString()),
			new HorizontalStackPanel(
				alignment: TextAnchor.MiddleCenter,
				spacing: 10f,
				backgroundColor: null,
				children: () => new IPanelBuilder[] {
					new ButtonControl(
						"Copy",
						() => GUIUtility.systemCopyBuffer = video.Intrinsics.ToString(),
						"",
						ButtonControl.ButtonTheme.Dark,
						true,
						null
					),
					new ButtonControl(
						"Paste",
						() => {
							// The clipboard text is only applied if it parses in full. On failure
							// the current intrinsics stay unchanged and only a warning is logged.
							if (Matrix3x4.TryParse(GUIUtility.systemCopyBuffer, out Matrix3x4 intrinsics)) {
								video.Intrinsics = intrinsics;
							} else {
								// Nothing is thrown or shown in the panel, so a bad paste is
								// visible only in the log.
								UI.Notification(
									"Clipboard does not contain a valid intrinsic matrix."
								);
							}
						},
						"",
						ButtonControl.ButtonTheme.Dark,
						true,
						null
					),
				}
			).WithPadding(0),
			new TextPanel("Extrinsics", 12, TextAlignmentOptions.Capline, TextWrappingModes.NoWrap),
			TextPanel.Description(() => video.Extrinsics.ToString()),
			new HorizontalStackPanel(
				alignment: TextAnchor.MiddleCenter,
				spacing: 10f,
				backgroundColor: null,
				children: () => new IPanelBuilder[] {
					new ButtonControl(
						"Copy",
						() => GUIUtility.systemCopyBuffer = video.Extrinsics.ToString(),
						"",
						ButtonControl.ButtonTheme.Dark,
						true,
						null
					),
					new ButtonControl(
						"Paste",
						() => {
							// Same rule as the intrinsics paste: the extrinsics change only when
							// the clipboard parses as a CameraExtrinsics.
							if (CameraExtrinsics.TryParse(GUIUtility.systemCopyBuffer, out CameraExtrinsics camera)) {
								video.Extrinsics = camera;
							} else {
								// The existing extrinsics are kept as they are.
								UI.Notification(
									"Clipboard does not contain a valid extrinsic matrix."
								);
							}
						},
						"",
						ButtonControl.ButtonTheme.Dark,
						true,
						null
					),
				}
			).WithPadding(0),
		};

		/// <summary>
		///   Provides a preview of a video with its extracted landmarks.
		/// </summary>
		public sealed partial class VideoPreviewElement : IPanelBuilder, IDisposable {
			/// <summary>
			///   The video playback controller.
			/// </summary>
			private readonly IVideoPlayback playback;

			/// <summary>
			///   Function to get the video being previewed.
			/// </summary>
			private readonly Func<VideoAnimationAsset> video;

			/// <summary>
			///   Function to instantiate a new clip in the take being previewed, if any.
			/// </summary>
			private readonly Func<PlayableTake> dragToInstantiateTake;

			/// <summary>
			///   The panel for the video.
			/// </summary>
			private readonly VideoPanel videoPanel;

			/// <summary>
			///   The loading spinner.
			/// </summary>
			private readonly SpinnerBuilder spinner;

			/// <summary>
			///   Creates a new video preview.
			/// </summary>
			/// <param name="playback">The video playback controller.</param>
			/// <param name="video">Function to get the video being previewed.</param>
			/// <param name="dragToInstantiateTake">
			///   Function to instantiate a new clip in the take being previewed, if any.
			/// </param>
			public VideoPreviewElement(
				IVideoPlayback playback,
				Func<VideoAnimationAsset> video,
				Func<PlayableTake> dragToInstantiateTake
			) {
				// The getters are stored rather than their results. Each attach and each
				// visualization update then reads the current video and take.
				this.playback = playback;
				this.video = video;
				this.dragToInstantiateTake = dragToInstantiateTake;
				// The mute state is also forced on while the timeline's video mocap track is
				// disabled. It falls back to the asset's own flag when there is no host timeline
				// or no such track.
				videoPanel = new VideoPanel(
					path: () => video().Path,
					targetTime: () => playback.CurrentTime,
					playing: () => playback.Playing,
					muted: () => playback is TimelineController timeline && timeline.VideoMocapTrack != null
						? video().Muted || timeline.VideoMocapTrack.Sampling
						: video().Muted,
					transformation: () => video().Transformation,
					bufferingChanged: value => playback.Buffering = value
				);
				// The spinner follows the video panel's preparing state, so it needs videoPanel to
				// be assigned first.
				spinner = new SpinnerBuilder(() => videoPanel.IsPreparing);
			}

			/// <inheritdoc />
			public PanelHandle Attach(Transform parent, Int32 siblingIndex) {
				// One state object per attach. The same element can be attached more than once,
				// and each handle detaches only its own effect and child panels.
				VideoPreviewState container = new VideoPreviewState();
				container.owner = this;

				// Create game object and set parent
				GameObject gameObject = new GameObject("VideoPreview");
				// A CanvasRenderer and RectTransform are needed before this object can take part
				// in UI layout under the parent canvas.
				gameObject.AddComponent<CanvasRenderer>();
				RectTransform rectTransform = gameObject.AddComponent<RectTransform>();
				// With false, the object keeps its layout relative to the parent instead of its
				// world position, as a UI child should.
				rectTransform.SetParent(parent, false);
				rectTransform.SetSiblingIndex(siblingIndex);

				// Add clip drag functionality
				LayoutElement layoutElement = gameObject.AddComponent<LayoutElement>();
				// A flexibility of 1 in both directions lets the preview take all leftover space
				// in the stack.
				layoutElement.flexibleWidth = 1;
				layoutElement.flexibleHeight = 1;
				if (dragToInstantiateTake != null) {
					// The take is read once, when the panel is attached. A take set later does not
					// enable dragging until the panel is attached again.
					container.take = dragToInstantiateTake();
					if (container.take != null) {
						// Drag handling is wired only when a take exists. Otherwise the panel
						// takes no drag events and they fall through to what lies beneath it.
						DragHandlers dropContainer = new DragHandlers();
						dropContainer.state = container;

						// Prepare to pass dragging events through this panel
						gameObject.AddComponent<NonDrawingGraphic>();
						// The NonDrawingGraphic above gives the object a raycast target without
						// drawing anything, so pointer events reach this component.
						DragComponent dragComponent = gameObject.AddComponent<DragComponent>();
						// Turning on the drag threshold lets small pointer movements count as
						// clicks, which keeps click-to-activate working.
						dragComponent.InitializePotentialDragCallback += e => e.useDragThreshold = true;

						// Add drag handlers
						dropContainer.draggedClip = null;
						// Begin must run before Drag and End, because only BeginDrag creates the
						// clip panel that the other two forward to.
						dragComponent.BeginDragCallback += dropContainer.BeginDrag;
						dragComponent.DragCallback += dropContainer.Drag;
						dragComponent.EndDragCallback += dropContainer.EndDrag;
					}
				}

				// Activate videos when clicked
				gameObject.AddComponent<ActivateSectionOnClick>().Section =
					playback is TakePlayback ? BrilemexProject.Mode.Timeline : BrilemexProject.Mode.Takes;

				// Resync video when seeking
				playback.Sought += SyncPlaybackTime;

				// Attach UI elements
				container.videoPanel = videoPanel.Attach(rectTransform, 0);
				// The video goes at index 0 and the spinner at index 1, so the spinner draws on
				// top of the video.
				container.spinner = spinner.Attach(rectTransform, 1);
				// The overlay sits on the video panel's own root, so the landmarks share the
				// video's rect.
				container.visualization = container.videoPanel.Root
					.gameObject
					.AddComponent<ImageAldatiaPoseVisualization>();
				// The reaction reruns UpdateVisualization whenever the values it reads change. It
				// is disposed in Detach.
				container.effect = new Reaction(
					container.UpdateVisualization,
					null,
					null
				);

				// Return view
				return new PanelHandle(rectTransform, container.Detach);
			}

			/// <summary>
			///   Synchronizes the current video playback time.
			/// </summary>
			private void SyncPlaybackTime() => videoPanel.SeekTo(playback.CurrentTime);

			/// <summary>
			///   Contains state for an attached view.
			/// </summary>
			internal sealed class VideoPreviewState {
				/// <summary>
				///   The take being previewed, if any.
				/// </summary>
				public PlayableTake take;

				/// <summary>
				///   The parent panel.
				/// </summary>
				public VideoPreviewElement owner;

				/// <summary>
				///   The visualization to update.
				/// </summary>
				public ImageAldatiaPoseVisualization visualization;

				/// <summary>
				///   The effect applied by this panel.
				/// </summary>
				public Reaction effect;

				/// <summary>
				///   The video panel.
				/// </summary>
				public PanelHandle videoPanel;

				/// <summary>
				///   The loading spinner.
				/// </summary>
				public PanelHandle spinner;

				/// <summary>
				///   Updates the landmarks extracted from the video.
				/// </summary>
				internal void UpdateVisualization() {
					// Any other mocap value, including null, clears the overlay instead of leaving
					// stale points.
					if (owner.playback.VideoMocap is Skeleton skeleton) {
						for (Int32 i = 0; i < skeleton.Count; i++) {
							// Each landmark is replaced in the skeleton itself. X and Y are
							// divided by the video's display size and Z and Visibility are copied
							// unchanged, so a reading taken after this sees the divided values.
							skeleton[i] = new Landmark(
								skeleton[i].X / owner.video().DisplayHeight,
								skeleton[i].Y / owner.video().DisplayWidth,
								skeleton[i].Z,
								skeleton[i].Visibility
							);
						}
						// The video's transformation is passed along so the points line up with
						// the flipped or rotated image.
						visualization.SetLandmarks(skeleton, owner.video().Transformation);
					} else {
						visualization.ClearLandmarks();
					}
				}

				/// <summary>
				///   Detaches the view from its parent.
				/// </summary>
				internal void Detach() {
					// Unsubscribing from Sought stops a detached view from seeking a panel that is
					// being disposed. It must use the same method group that Attach subscribed.
					owner.playback.Sought -= owner.SyncPlaybackTime;
					// The effect is disposed before the child panels so the reaction cannot run
					// against disposed panels.
					effect.Dispose();
					videoPanel.Dispose();
					spinner.Dispose();
				}
			}

			/// <summary>
			///   Instantiates and begins dragging when a drag occurs over the view.
			/// </summary>
			internal sealed class DragHandlers {
				/// <summary>
				///   An in-progress drag.
				/// </summary>
				public ClipPanel draggedClip;

				/// <summary>
				///   Context.
				/// </summary>
				public VideoPreviewState state;

				/// <summary>
				///   Handles dragging start.
				/// </summary>
				internal void BeginDrag(PointerEventData e) {
					// The clip panel is created fresh for each drag from the timeline panel in the
					// scene. The drag therefore needs a TimelinePanel to be loaded.
					draggedClip = UnityEngine.Object.FindAnyObjectByType<TimelinePanel>()
						.CreateClipPanel(state.take);
					// Passing the starting event on lets the new clip panel handle the rest of the
					// gesture as if the drag had begun on it.
					draggedClip.OnBeginDrag(e);
				}

				/// <summary>
				///   Handles dragging the pointer.
				/// </summary>
				internal void Drag(PointerEventData e) => draggedClip.OnDrag(e);

				/// <summary>
				///   Handles dragging end.
				/// </summary>
				internal void EndDrag(PointerEventData e) => draggedClip.OnEndDrag(e);
			}
		}
	}
}
