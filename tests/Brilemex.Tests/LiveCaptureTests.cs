using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Brilemex;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Brilemex.Tests {
	[Collection("CurrentProject")]
	public class LiveCaptureTests : IClassFixture<MainScene> {
		private readonly CurrentProject project;

		public LiveCaptureTests(MainScene scene) => project = scene.Project;

		private TMP_Dropdown WebcamDropdown() =>
			Object.FindObjectsByType<TMP_Dropdown>(FindObjectsSortMode.None).Single(d => d.options.FirstOrDefault()?.text == "<None>" && d.options.Count > 1);

		/// <summary>Opens the recording bar ("Record Video") and picks the stand-in webcam.</summary>
		private void PickTheStandInWebcam() {
			MainScene.Frames(0);
			if (!project.ProjectData.IsRecordingSelected) MainScene.Press("VideoRecord");
			MainScene.Frames(0.1);
			Assert.StartsWith("Stand-in webcam", WebcamDropdown().options[1].text);
			WebcamDropdown().value = 1;
			MainScene.Frames(0.2);
		}

		/// <summary>Presses Calibrate and runs frames through its countdown until the calibration is applied.</summary>
		private void Calibrate(VideoCalibrationStatus expected) {
			project.Overlay.ResetCalibration();
			MainScene.Press("Calibrate");
			var timer = Stopwatch.StartNew();
			while (project.Overlay.CalibrationStatus != expected && timer.Elapsed.TotalSeconds < 30) MainScene.Frames(0);
			Assert.Equal(expected, project.Overlay.CalibrationStatus);
			Assert.Equal(-1, project.Overlay.Countdown);
		}

		[Fact]
		public void CalibrateAndRecordWithTheStandInWebcamAddAFullBodyCalibratedTakeOfTheRecordedLengthAndTheProfilesSize() {
			PickTheStandInWebcam();
			Assert.Equal((640, 360), (project.Overlay.GetWidth(), project.Overlay.GetHeight()));
			Calibrate(VideoCalibrationStatus.FullBody);
			var takes = project.ProjectData.Takes.Count;

			var outer = Stopwatch.StartNew();
			MainScene.Press("Record");
			var inner = Stopwatch.StartNew();
			MainScene.Frames(1);
			inner.Stop();
			MainScene.Press("Stop");
			outer.Stop();
			var timer = Stopwatch.StartNew();
			while (project.ProjectData.Takes.Count == takes && timer.Elapsed.TotalSeconds < 60) MainScene.Frames(0);

			var video = project.ProjectData.Takes.Last().AnimationBundle.Video;
			Assert.Equal((640, 360, 25m), (video.OriginalWidth, video.OriginalHeight, video.FrameRate.Rate));
			// The webcam delivers 25 frames a second; the take holds those from Record to Stop.
			Assert.InRange(video.Duration, (int)(inner.Elapsed.TotalSeconds * 25), (int)(outer.Elapsed.TotalSeconds * 25) + 2);
			Assert.True(File.Exists(video.Path));
			// The live camera's calibration goes with the take.
			Assert.Equal((VideoCalibrationStatus.FullBody, project.Overlay.CameraMatrix), (video.CalibrationStatus, video.Intrinsics));
			MainScene.Frames(0.5);
		}

		[Fact]
		public void UpperBodyCalibratesTheLensAloneAndTheLivePreviewTracksThePersonInTheFrames() {
			PickTheStandInWebcam();
			MainScene.Press("Upper Body");
			try {
				Assert.True(project.Overlay.UpperBodyMode);
				Calibrate(VideoCalibrationStatus.UpperBody);
				// The lens from the frame (the worker's compass), not the frame size's default; the camera stays where
				// upper-body calibration puts it.
				Assert.NotEqual(Matrix3x4.FromFrameSize(640, 360).Cell00, project.Overlay.CameraMatrix.Cell00);
				Assert.Equal(CalibrationService.CreateDefaultExtrinsics().Position, project.Overlay.Distortion.Position);

				// Each frame's tracking (the worker's pose) gives the person for half a second.
				var timer = Stopwatch.StartNew();
				while (project.Overlay.GetLatestFrameRgb().pose == null && timer.Elapsed.TotalSeconds < 10) MainScene.Frames(0.1);
				Assert.True(project.Overlay.GetLatestFrameRgb().pose.Value.cropped.ContainsPerson());
			}
			finally {
				project.Overlay.UpperBodyMode = false;
			}
		}

		[Fact]
		public void AWebcamThatCannotBeAttachedIsDeselectedAndItsErrorShown() {
			project.ProjectData.IsRecordingSelected = false;
			MainScene.Frames(0);
			var unplugged = project.Overlay.GetWebcamProfiles()[0];
			unplugged.keyBytes = new byte[1024];
			Encoding.UTF8.GetBytes("unplugged").CopyTo(unplugged.keyBytes, 0);

			project.ProjectData.IsRecordingSelected = true;
			project.ProjectData.SelectedWebcam = unplugged;
			// The panel is read right after the frame that deselected the webcam.
			for (var frame = 0; frame < 20 && project.ProjectData.SelectedWebcam != null; frame++) MainScene.Frames(0);

			Assert.Null(project.ProjectData.SelectedWebcam);
			Assert.False(project.Overlay.IsRecordingActive);
			var panel = Object.FindAnyObjectByType<ErrorPanel>();
			Assert.Contains("No such webcam", panel.GetComponentsInChildren<TMP_Text>().Single(t => t.name == "messageText").text);
			panel.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "okButton").onClick.Invoke();
			project.ProjectData.IsRecordingSelected = false;
		}
	}
}
