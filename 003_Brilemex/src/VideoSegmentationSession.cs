/*
 * Runs an external segmentation process through its standard input and output pipes, and keeps an
 * editor preview of the video in step with it. Main-thread methods put closures on a blocking
 * queue, and a background loop runs them one at a time, in order, against a binary codec wrapped
 * around those pipes. Decoded frames land in a back buffer that is swapped with the front buffer
 * under a lock. ProcessTick, called once per frame, copies the front buffer into the preview
 * texture. ExecuteState moves the editor one step forward and OnStateFinished moves it one step
 * back, while Status Axis1 marks a propagation run whose completion is signalled through an event.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Brilemex {
  public sealed class VideoSegmentationSession : IDisposable {
    /// <summary>
    /// Task of the command loop; it faults when a queued action throws, which ProcessTick and
    /// ExportSegments check.
    /// </summary>
    private readonly Task processTask;
    private readonly Texture2D preview;
    private readonly Process process;
    private readonly PlayableTake take;
    private readonly TaskRunner taskRunner;
    private readonly VideoAnimationAsset video;
    /// <summary>
    /// Session frame indexes run from 0 to segmentLength - 1 and are offsets from startFrame in the
    /// source video, as ExecuteState uses startFrame + SelectedFrame.
    /// </summary>
    private readonly int segmentLength;
    private readonly int startFrame;
    private readonly int endFrame;
    /// <summary>
    /// The loop thread reads pixels into backBuffer and then swaps it with frontBuffer under
    /// bufferLock; the texture copy holds the same lock, so it reads a finished frame.
    /// </summary>
    private byte[] backBuffer;
    private float playbackTime;
    private byte[] frontBuffer;
    /// <summary>
    /// Number of ReadFrame commands queued but not yet run; the main thread raises it and the loop
    /// lowers it, and RequestFrame uses it to skip requests that newer ones have replaced.
    /// </summary>
    private int pendingRequests;

    /// <summary>
    /// A first-in, first-out queue with a single consumer, so a message split across several
    /// closures is written in the order it was queued.
    /// </summary>
    private readonly BlockingCollection<Action<BinaryStreamCodec>> commands = new BlockingCollection<Action<BinaryStreamCodec>>();
    private readonly Stopwatch loadingTimer = new Stopwatch();
    private readonly object bufferLock = new object();
    /// <summary>
    /// Set by the loop when a propagation ends without being cancelled; ProcessTick consumes it to
    /// leave the Axis1 status.
    /// </summary>
    private readonly ManualResetEventSlim segmentationDone = new ManualResetEventSlim();
    private readonly EditorState state = new EditorState();
    /// <summary>
    /// Index of the frame sitting in frontBuffer that has not been uploaded yet, or -1 when there
    /// is none.
    /// </summary>
    private int pendingFrame = -1;
    /// <summary>
    /// Replaced on each propagation, so cancelling one run does not affect later runs.
    /// </summary>
    private CancellationTokenSource segmentationCancellation = new CancellationTokenSource();

    public Texture2D Preview => preview;

    public EditorState State => state;

    public VideoAnimationAsset Video => video;

    public int SegmentLength => segmentLength;

    public event Action? Cancelled;

    public event Action<string[], int, int>? Finished;

    public VideoSegmentationSession(
      TaskRunner taskManager,
      PlayableTake take,
      ChangeWatcher mocap
    ) {
      // Throws when the bundle's value is null, before any buffers or processes are created.
      video = take.AnimationBundle.P754bb1d1d0a06a0de482be2144f2d550c5be8692822bdacc5fee83ea470e8ac6 ?? throw new ArgumentException();
      taskRunner = taskManager;
      this.take = take;

      mocap.OnChanged();

      // Three bytes per pixel, to match the RGB24 texture format.
      frontBuffer = new byte[Video.DisplayHeight * Video.DisplayWidth * 3];
      backBuffer = new byte[Video.DisplayHeight * Video.DisplayWidth * 3];

      var videoPath = Video.Path;
      // The in point (0 when unset) is rebased to the video frame rate by rounding down and
      // clamped to [0, Duration - 1]; the out point is rounded up, falls back to BundleFrame and
      // is clamped to [1, Duration]. For example, start 10 and end 40 give a segmentLength of 30.
      startFrame = take.Playable.RebaseFloor(take.In ?? 0, Video.FrameRate);
      startFrame = Mathf.Clamp(startFrame, 0, Video.Duration - 1);

      var outFrame = take.Out;
      endFrame = take.Playable.RebaseCeiling(outFrame ?? take.BundleFrame, Video.FrameRate);
      endFrame = Mathf.Clamp(endFrame, 1, Video.Duration);
      segmentLength = endFrame - startFrame;

      // Queued first, so this header is the first thing the process reads once the loop starts.
      commands.Add(delegate (BinaryStreamCodec stream) {
        stream.WriteString(videoPath);
        stream.WriteInt32(startFrame);
        stream.WriteInt32(endFrame);
        stream.WriteInt32((int) Video.Transformation);
        stream.Flush();
      });

      preview = new Texture2D(Video.DisplayHeight, Video.DisplayWidth, TextureFormat.RGB24, false);
      // Uploads the zero-filled front buffer, which shows black until the first frame arrives.
      Preview.SetPixelData(frontBuffer, 0);

      Preview.Apply();
      // Queued before the process launches; the queue holds it until RunCommandLoop begins taking
      // commands.
      RequestFrame(State.CurrentFrame);

      process = PythonProcessLauncher.RunForceModule("crayon", null, true, true, true, ModuleInstaller.InstalledModulesPath);
      processTask = Task.Run(RunCommandLoop);
    }

    /// <summary>
    /// Stops new commands, cancels any propagation, kills the process (ignoring a failed kill) and
    /// destroys the preview texture.
    /// </summary>
    public void Dispose() {
      commands.CompleteAdding();
      commands.Dispose();
      segmentationCancellation.Cancel();

      try {
        process.Kill();
      } catch {
      }

      process.Dispose();
      segmentationCancellation.Dispose();
      UnityEngine.Object.Destroy(Preview);
    }

    /// <summary>
    /// Called once per frame on the main thread; a faulted loop is logged and reported through
    /// Cancelled on every call where the fault is seen.
    /// </summary>
    public void ProcessTick() {
      if (processTask.IsFaulted) {
        LoadingOverlay.Logger.M4586b4b77ecfe276826f4d3bbce482c4ac14a583917c794fd2e2443745985a3a("An error occurred with the underlying ML model.", processTask.Exception, null);

        UnityEngine.Debug.LogException(processTask.Exception);

        Cancelled?.Invoke();
      }

      // While propagation runs, each streamed frame is shown as it arrives and CurrentFrame
      // follows it; when the run finishes, the view returns to SelectedIndex, the frame where
      // propagation began.
      if (State.Status == AxisKind.Axis1) {
        if (segmentationDone.IsSet) {
          segmentationDone.Reset();

          State.Status = AxisKind.Axis2;
          State.CurrentFrame = State.SelectedIndex;
          RequestFrame(State.CurrentFrame);
        } else {
          // The timer keeps running through propagation, so IsLoading turns true once 150 ms have
          // passed.
          loadingTimer.Start();

          lock (bufferLock) {
            if (pendingFrame >= 0) {
              State.CurrentFrame = pendingFrame;
              Preview.SetPixelData(frontBuffer, 0);
              Preview.Apply(false);
              pendingFrame = -1;
            }
          }
        }
      } else {
        var frameArrived = false;

        lock (bufferLock) {
          // Outside propagation, only a frame that matches CurrentFrame is uploaded; a stale frame
          // stays in the buffer.
          if (pendingFrame == State.CurrentFrame) {
            Preview.SetPixelData(frontBuffer, 0);
            Preview.Apply(false);
            pendingFrame = -1;

            frameArrived = true;
          }

          if (pendingRequests > 0) {
            loadingTimer.Start();
          } else {
            loadingTimer.Reset();
          }
        }

        if (State.IsPlaying) {
          AdvancePlayback(frameArrived);
        }
      }

      // The loading flag appears only after 150 ms of outstanding work, so fast reads do not flash
      // it.
      State.IsLoading = loadingTimer.ElapsedMilliseconds > 150;
    }

    /// <summary>
    /// Coroutine for a task runner. The process sends a count, then for each output video a series
    /// of (true, progress) pairs, each answered with the cancellation flag, then false and the file
    /// path.
    /// </summary>
    private IEnumerator ExportSegments(
      IProgress<float>? progressCallback = null,
      CancellationToken cancellation = default
    ) {
      var lockObject = new object();
      var videoPaths = Array.Empty<string>();
      var done = false;

      commands.Add(
        delegate (BinaryStreamCodec stream) {
          stream.WriteInt32((int) Command.Export);
          stream.Flush();

          var stopwatch = Stopwatch.StartNew();

          var num = stream.ReadInt32();
          lock (lockObject) {
            videoPaths = new string[num];
          }

          for (var j = 0; j < num; j++) {
            while (stream.ReadBool()) {
              var val = stream.ReadSingle();

              stream.WriteBool(cancellation.IsCancellationRequested);
              stream.Flush();

              // Progress is reported at most about every 33 ms, even though every step is
              // acknowledged.
              if (stopwatch.ElapsedMilliseconds > 33L) {
                progressCallback?.Report(val);
                stopwatch.Restart();
              }
            }

            var path = stream.ReadString();

            lock (lockObject) {
              videoPaths[j] = path;
            }
          }

          lock (lockObject) {
            done = true;
          }
        },
        cancellation
      );

      // Yields once per frame until the loop action finishes, and rethrows a loop failure instead
      // of waiting forever.
      for (; ; ) {
        if (processTask.IsFaulted) {
          throw processTask.Exception!;
        }

        lock (lockObject) {
          if (done) {
            break;
          }
        }

        yield return null;
      }

      // On cancellation, files that already have a path are deleted before the cancellation
      // exception is thrown.
      if (cancellation.IsCancellationRequested) {
        lock (lockObject) {
          foreach (var path in videoPaths) {
            if (path != null) {
              File.Delete(path);
            }
          }
        }

        cancellation.ThrowIfCancellationRequested();
      }

      var paths = new string[videoPaths.Length];
      var d = Path.GetFileNameWithoutExtension(Video.Path);

      // Target names are "<name> - P1.ext", "<name> - P2.ext" and so on. If any of them exists,
      // the whole set is retried as "<name> (2) - Pn.ext", then "(3)". For example, with clip.mp4
      // and an existing "clip - P2.mp4", the second attempt uses "clip (2)".
      var num2 = 1;
      bool keepGoing;
      do {
        keepGoing = false;

        for (var i = 0; i < videoPaths.Length; i++) {
          paths[i] = Path.Combine(Path.GetDirectoryName(Video.Path), d + string.Format(" - P{0}{1}", i + 1, Path.GetExtension(videoPaths[i])));

          if (File.Exists(paths[i]) || Directory.Exists(paths[i])) {
            keepGoing = true;
            break;
          }
        }

        num2++;
        d = Path.GetFileNameWithoutExtension(Video.Path) + string.Format(" ({0})", num2);
      } while (keepGoing);

      for (var i = 0; i < videoPaths.Length; i++) {
        File.Move(videoPaths[i], paths[i]);
      }

      // Passes the final paths together with the calibration frame and object chosen by
      // BeginSegmentation.
      Finished?.Invoke(paths, State.CalibrationFrame, State.CalibrationObject);
    }

    /// <summary>
    /// Returns the lowest non-negative id that no group uses; for ids {0, 1, 3} it returns 2.
    /// </summary>
    private int NextFreeObjectId() {
      for (var i = 0; i != int.MaxValue; i++) {
        if (!State.FrameGroups.Select(o => o.Id).Contains(i)) {
          return i;
        }
      }

      throw new Exception("Too many objects.");
    }

    public void AddObject() {
      State.FrameGroups.Add(new EditorState.FrameGroup(NextFreeObjectId(), SegmentLength));

      State.ActiveObject = State.FrameGroups.Count - 1;
      State.ActiveTool = Visibility.Visible;
    }

    /// <summary>
    /// Undoes one step. Lowest ends the session. Low clears every object and resets the process.
    /// High stops propagation, keeps only the initial samples and resends them. Highest clears the
    /// calibration picks.
    /// </summary>
    public void OnStateFinished() {
      switch (State.Step) {
        case ConfidenceLevel.Lowest:
          Cancelled?.Invoke();
          break;

        case ConfidenceLevel.Low:
          // Clearing locally and sending Reset keep the process and the editor in agreement; the
          // frame is then requested again so it shows without overlays.
          State.FrameGroups.Clear();

          commands.Add(
            delegate (BinaryStreamCodec stream) {
              stream.WriteInt32((int) Command.Reset);
              stream.Flush();
            }
          );

          State.Step--;

          RequestFrame(State.CurrentFrame);

          State.HighlightCaret = true;

          break;

        case ConfidenceLevel.High:
          if (State.Status == AxisKind.Axis1) {
            segmentationCancellation.Cancel();
            State.Status = AxisKind.Axis0;
          }

          // Samples added during the Low step, or seeded from poses, are marked initial; only
          // those survive, and any later corrections are dropped.
          foreach (var group in State.FrameGroups) {
            foreach (var frame in group.Frames) {
              for (var j = frame.Samples.Count - 1; j >= 0; j--) {
                if (!frame.Samples[j].IsInitial) {
                  frame.Samples.RemoveAt(j);
                }
              }
            }
          }

          commands.Add(
            delegate (BinaryStreamCodec stream) {
              stream.WriteInt32((int) Command.Reset);
              stream.Flush();
            }
          );

          // After the Reset, each group's samples for the selected frame are sent again so the
          // process knows about them once more.
          foreach (var group in State.FrameGroups) {
            SendSamples(group, State.SelectedFrame);
          }

          State.CurrentFrame = State.SelectedFrame;
          playbackTime = Video.FrameRate.FramesToSeconds(State.CurrentFrame);

          RequestFrame(State.SelectedFrame);

          State.Step--;

          break;

        case ConfidenceLevel.Highest:
          State.CalibrationFrame = -1;
          State.CalibrationObject = -1;

          State.Step--;
          State.HighlightCaret = false;

          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Stays on the last frame instead of going past the segment.
    /// </summary>
    public void NextFrame() {
      SetCurrentFrame(State.CurrentFrame < SegmentLength - 1 ? State.CurrentFrame + 1 : State.CurrentFrame);
    }

    /// <summary>
    /// Moves to the next later frame where any group has samples, or to the last frame if there is
    /// none.
    /// </summary>
    public void SeekNextPopulatedFrame() {
      for (var i = State.CurrentFrame + 1; i < SegmentLength; i++) {
        foreach (var group in State.FrameGroups) {
          if (group.Frames[i].Samples.Count > 0) {
            SetCurrentFrame(i);
            return;
          }
        }
      }

      SetCurrentFrame(SegmentLength - 1);
    }

    /// <summary>
    /// Moves the editor one step forward and runs the action that belongs to that step.
    /// </summary>
    public void ExecuteState() {
      switch (State.Step) {
        case ConfidenceLevel.Lowest: {
            State.SelectedFrame = State.CurrentFrame;
            State.Step++;

            // Reads the selected frame from the source video at its absolute index, startFrame +
            // SelectedFrame.
            using (var videoReader = VideoReader.FromVideoInfo(Video, startFrame + State.SelectedFrame)) {
              var frameData = videoReader.ReadFrame();
              var calibration = Video.Calibration;

              (Skeleton, Skeleton)[] persons;
              using (var tracker = MultiCameraTracker.Create(calibration.Intrinsics, calibration.Extrinsics)) {
                persons = tracker.SamplePosePairs(videoReader.Width, videoReader.Height, frameData);
              }

              // Each detected person becomes a group whose id is its index, seeded with five
              // joints from the first skeleton of its pair on the selected frame.
              for (var personIndex = 0; personIndex < persons.Length; personIndex++) {
                var targetObject = new EditorState.FrameGroup(personIndex, SegmentLength);

                void AddJoint(int joint) {
                  // The first two coordinates are divided by the reader's width and height; the
                  // third is passed unchanged and then run through the video's transformation. The
                  // sample is marked initial.
                  targetObject.Frames[State.SelectedFrame].Samples.Add(new CursorSample(State.ActiveTool, ImageAldatiaPoseVisualization.ApplyVideoTransformation(new Vector3(
                    persons[personIndex].Item1[joint].Pde545620fc9649d756d8c652a46052b999d1e124ce14faf68e67b0527c763b53 / (float) videoReader.Width,
                    persons[personIndex].Item1[joint].P5e1f4a1d6cc54fb90c7b9f61f9063baf5645d83b8deb3c3d16662d8409d11f2f / (float) videoReader.Height,
                    persons[personIndex].Item1[joint].P68c36e9f868c4a46155d204ac24f723336aea24294be54cc4b12b31dce0d9f94
                  ), Video.Transformation), true));
                }

                AddJoint(0);
                AddJoint(3);
                AddJoint(6);
                AddJoint(9);
                AddJoint(15);

                State.FrameGroups.Add(targetObject);

                SendSamples(targetObject, State.CurrentFrame);
              }
            }

            // No object is selected after seeding, so AddPoint ignores clicks until one is chosen.
            State.ActiveObject = -1;

            RequestFrame(State.CurrentFrame);

            State.HighlightCaret = false;
          }
          break;

        case ConfidenceLevel.Low: {
            // Groups with no samples in any frame are dropped; the step only advances, and
            // propagation only starts, if some group has samples on the selected frame.
            for (var i = State.FrameGroups.Count - 1; i >= 0; i--) {
              if (State.FrameGroups[i].Frames.All(c => c.Samples.Count == 0)) {
                State.FrameGroups.RemoveAt(i);
              }
            }

            State.ActiveObject = -1;

            if (State.FrameGroups.Any(HasSamplesInSelectedFrame)) {
              State.Step++;

              BeginPropagation();
            }
          }
          break;

        case ConfidenceLevel.High:
          // When idle, this reruns propagation; any other status moves the editor to the export
          // step.
          if (State.Status == AxisKind.Axis0) {
            BeginPropagation();
          } else {
            State.Step++;

            State.HighlightCaret = true;
          }

          break;

        case ConfidenceLevel.Highest:
          // The export runs as a queued coroutine with its own progress reporter and cancellation
          // source, separate from segmentationCancellation.
          var progress = new Progress<float>();
          var cancellation = new CancellationTokenSource();

          taskRunner.EnqueueTask(
            new CoroutineRunner2(
              ExportSegments(progress, cancellation.Token),
              "Creating segmented videos...",
              progress,
              cancellation,
              false
            )
          );
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    public void TogglePause(bool byUser) {
      if (State.IsPlaying) {
        State.IsPlaying = false;
      } else {
        State.IsPlaying = true;
        // Resuming requests the current frame, so AdvancePlayback has a read to wait on.
        RequestFrame(State.CurrentFrame);
      }
    }

    /// <summary>
    /// Removing a sample makes any earlier propagation result stale, so a running propagation is
    /// cancelled and the status returns to idle before the frame's samples are resent.
    /// </summary>
    public void RemovePoint(int index) {
      var num = State.ActiveObject;
      State.FrameGroups[num].Frames[State.CurrentFrame].Samples.RemoveAt(index);

      if (State.Status == AxisKind.Axis1) {
        segmentationCancellation.Cancel();
      }

      State.Status = AxisKind.Axis0;
      SendSamples(State.FrameGroups[num], State.CurrentFrame);

      // In the Low step, an object left with no samples anywhere is also removed from the process.
      if (State.Step == ConfidenceLevel.Low && State.FrameGroups[num].Frames.All(f => f.Samples.Count == 0)) {
        var objectID = State.FrameGroups[num].Id;

        commands.Add(
          delegate (BinaryStreamCodec stream) {
            stream.WriteInt32((int) Command.RemoveObject);
            stream.WriteInt32(objectID);
          }
        );
      }

      RequestFrame(State.CurrentFrame);
    }

    /// <summary>
    /// Accepted only in the Low and High steps and never during propagation. With no objects, one
    /// is created and made active; with objects but none active, the click is ignored.
    /// </summary>
    public void AddPoint(Vector2 position) {
      if (State.Step != ConfidenceLevel.Low && State.Step != ConfidenceLevel.High) {
        return;
      }

      if (State.Status == AxisKind.Axis1) {
        return;
      }

      if (State.FrameGroups.Count == 0) {
        State.FrameGroups.Add(new EditorState.FrameGroup(NextFreeObjectId(), SegmentLength));

        State.ActiveObject = 0;
        State.ActiveTool = Visibility.Visible;
      } else if (State.ActiveObject == -1) {
        return;
      }

      // A sample is marked initial only in the Low step, which decides whether OnStateFinished
      // keeps it.
      State.FrameGroups[State.ActiveObject].Frames[State.CurrentFrame].Samples.Add(new CursorSample(State.ActiveTool, position, State.Step == ConfidenceLevel.Low));

      if (State.Status == AxisKind.Axis1) {
        segmentationCancellation.Cancel();
      }

      State.Status = AxisKind.Axis0;
      SendSamples(State.FrameGroups[State.ActiveObject], State.CurrentFrame);

      RequestFrame(State.CurrentFrame);
    }

    public void PreviousFrame() {
      // Stays on frame 0 instead of going below it.
      SetCurrentFrame(State.CurrentFrame > 0 ? State.CurrentFrame - 1 : State.CurrentFrame);
    }

    /// <summary>
    /// Moves to the nearest earlier frame with samples, or to frame 0 if there is none.
    /// </summary>
    public void SeekPreviousPopulatedFrame() {
      for (var i = State.CurrentFrame - 1; i >= 0; i--) {
        foreach (var group in State.FrameGroups) {
          if (group.Frames[i].Samples.Count > 0) {
            SetCurrentFrame(i);
            return;
          }
        }
      }

      SetCurrentFrame(0);
    }

    public void RemoveObjectAt(int index) {
      var objectID = State.FrameGroups[index].Id;

      // The process is told about the removal only if the object had samples, since objects are
      // sent to it only with their samples.
      var flag = State.FrameGroups[index].Frames.Any(f => f.Samples.Count > 0);
      State.FrameGroups.RemoveAt(index);
      if (flag) {
        commands.Add(
          delegate (BinaryStreamCodec stream) {
            stream.WriteInt32((int) Command.RemoveObject);
            stream.WriteInt32(objectID);
          }
        );

        RequestFrame(State.CurrentFrame);
      }

      // Keeps ActiveObject pointing at the same group after the removal; for example, if 3 is
      // active and index 1 is removed, it becomes 2.
      if (State.ActiveObject == index) {
        State.ActiveObject = -1;
      } else {
        if (State.ActiveObject > index) {
          State.ActiveObject -= 1;
        }
      }
    }

    /// <summary>
    /// Records the calibration picks, then runs the current step's action.
    /// </summary>
    public void BeginSegmentation(int objectId) {
      State.CalibrationObject = objectId;
      State.CalibrationFrame = State.CurrentFrame;

      ExecuteState();
    }

    public void SetActiveObject(int index, Visibility tool) {
      State.ActiveObject = index;
      State.ActiveTool = tool;
    }

    /// <summary>
    /// Requests are merged: one that runs while newer ones are still queued skips itself. For
    /// example, requests for frames 5, 6 and 7 raise the count to 3; the first two see a count
    /// above 1 and skip, and only frame 7 is read.
    /// </summary>
    private void RequestFrame(int frame) {
      lock (bufferLock) {
        pendingRequests++;
      }

      commands.Add(
        delegate (BinaryStreamCodec stream) {
          bool superseded;
          lock (bufferLock) {
            superseded = pendingRequests > 1;
          }

          if (!superseded) {
            stream.WriteInt32((int) Command.ReadFrame);
            stream.WriteInt32(frame);
            stream.Flush();
            // The two integers in the reply header are read and dropped; the pixel data fills
            // backBuffer.
            stream.ReadInt32();
            stream.ReadInt32();
            stream.ReadBytes(backBuffer, 0);

            lock (bufferLock) {
              var front = frontBuffer;
              var back = backBuffer;
              backBuffer = front;
              frontBuffer = back;

              pendingFrame = frame;
              pendingRequests--;
            }
          } else {
            lock (bufferLock) {
              pendingRequests--;
            }
          }
        }
      );
    }

    public void SetCurrentFrame(int frame) {
      if (State.CurrentFrame == frame) {
        return;
      }

      State.CurrentFrame = frame;
      // Keeps playbackTime in step with the new frame, so playback continues from it.
      playbackTime = Video.FrameRate.FramesToSeconds(State.CurrentFrame);
      RequestFrame(frame);
    }

    private void BeginPropagation() {
      // Propagation needs at least one sample somewhere; otherwise the user is warned and nothing
      // starts.
      if (State.FrameGroups.Sum(o => o.Frames.Sum(f => f.Samples.Count)) == 0) {
        Logger.M90034a28399d3538584f4e0cbd2ff1af9a50e7c8d1f4487377c4cee30d7706a1("At least one point must be added before segmentation can proceed.");
        return;
      }

      if (State.IsPlaying) {
        State.IsPlaying = false;
      }

      State.SelectedIndex = State.CurrentFrame;
      segmentationCancellation.Dispose();
      segmentationCancellation = new CancellationTokenSource();

      segmentationDone.Reset();

      State.Status = AxisKind.Axis1;
      var token = segmentationCancellation.Token;
      // Finds the earliest frame with a sample in any group; the j < firstFrame bound stops each
      // scan early. For example, groups with samples at frames {4, 9} and {2} give 2.
      var firstFrame = int.MaxValue;
      foreach (var group in State.FrameGroups) {
        for (var j = 0; j < group.Frames.Count && j < firstFrame; j++) {
          if (group.Frames[j].Samples.Count > 0) {
            firstFrame = j;
          }
        }
      }

      commands.Add(
        delegate (BinaryStreamCodec stream) {
          stream.WriteInt32((int) Command.Propagate);
          stream.WriteInt32(firstFrame);
          stream.Flush();

          // Each streamed frame comes with its index, and the reply tells the process whether to
          // go on; sending false after cancellation ends the stream on the process side.
          while (stream.ReadBool()) {
            var num = stream.ReadInt32();
            stream.ReadInt32();
            stream.ReadInt32();
            stream.ReadBytes(backBuffer, 0);

            lock (bufferLock) {
              var front = frontBuffer;
              var back = backBuffer;
              backBuffer = front;
              frontBuffer = back;

              pendingFrame = num;
            }

            stream.WriteBool(!token.IsCancellationRequested);
            stream.Flush();
          }

          // A cancelled run does not set the event, so ProcessTick does not switch the status or
          // jump frames for it.
          if (!token.IsCancellationRequested) {
            segmentationDone.Set();
          }
        }, token
      );
    }

    /// <summary>
    /// A frame with no samples sends ClearSamples. Otherwise the message is a header with the
    /// count, then every type, then every position, then one flush, spread over closures that run
    /// back to back in queue order.
    /// </summary>
    private void SendSamples(EditorState.FrameGroup group, int frameIndex) {
      var objectID = group.Id;
      var pointsCount = group.Frames[frameIndex].Samples.Count;

      if (pointsCount == 0) {
        commands.Add(
          delegate (BinaryStreamCodec stream) {
            stream.WriteInt32((int) Command.ClearSamples);
            stream.WriteInt32(frameIndex);
            stream.WriteInt32(objectID);
            stream.Flush();
          }
        );

        return;
      }

      commands.Add(
        delegate (BinaryStreamCodec stream) {
          stream.WriteInt32((int) Command.SetSamples);
          stream.WriteInt32(frameIndex);
          stream.WriteInt32(objectID);
          stream.WriteInt32(pointsCount);
        }
      );

      foreach (var sample in group.Frames[frameIndex].Samples) {
        // Values are copied into locals now, so each closure writes what the sample held at the
        // time of this call.
        var type = (int) sample.Type;

        commands.Add(
          delegate (BinaryStreamCodec stream) {
            stream.WriteInt32(type);
          }
        );
      }

      foreach (var sample in group.Frames[frameIndex].Samples) {
        var normalizedPosition = sample.NormalizedPosition;

        commands.Add(
          delegate (BinaryStreamCodec stream) {
            stream.WriteVector2(normalizedPosition);
          }
        );
      }

      commands.Add(
        delegate (BinaryStreamCodec stream) {
          stream.Flush();
        }
      );
    }

    /// <summary>
    /// Adds the frame time, then waits while a read is outstanding, or while commands are queued
    /// and no fresh frame has arrived, which holds playback to the decoding speed.
    /// </summary>
    private void AdvancePlayback(bool frameArrived) {
      playbackTime += Time.deltaTime;
      if (pendingRequests != 0 || (!frameArrived && commands.Count != 0)) {
        return;
      }

      var num = Video.FrameRate.RoundToFrames(playbackTime);
      // Moves at most one frame per tick. For example, at frame 10 with playbackTime rounding to
      // 13, two frames of time are taken off, so it lands on 11.
      if (num > State.CurrentFrame + 1) {
        playbackTime -= Video.FrameRate.FramesToSeconds(num - State.CurrentFrame - 1);

        num = Video.FrameRate.RoundToFrames(playbackTime);
      }

      if (State.CurrentFrame == num) {
        return;
      }

      State.CurrentFrame = num;

      lock (bufferLock) {
        if (pendingFrame == State.CurrentFrame) {
          Preview.SetPixelData(frontBuffer, 0);
          Preview.Apply(false);
          pendingFrame = -1;
        }

        if (pendingRequests > 0) {
          loadingTimer.Start();
        } else {
          loadingTimer.Reset();
        }
      }

      // Prefetches the next frame; at the end of the segment it wraps to frame 0 and requests that
      // frame instead.
      if (State.CurrentFrame + 1 >= SegmentLength) {
        State.CurrentFrame = 0;
        playbackTime = Video.FrameRate.FramesToSeconds(State.CurrentFrame);

        RequestFrame(0);
      } else {
        RequestFrame(num + 1);
      }
    }

    private Task RunCommandLoop() {
      // Standard error is read from the start, which keeps that pipe from filling and lets its
      // text be attached to a failure.
      var processTaskString = process.StandardError.ReadToEndAsync();

      using var socketStream = new BinaryStreamCodec(process.StandardOutput.BaseStream, process.StandardInput.BaseStream, 1024, 314572800);
      for (; ; ) {
        var action = commands.Take();

        try {
          action(socketStream);
        } catch (IOException ex) {
          if (!process.HasExited) {
            try {
              process.Kill();
            } catch {
            }
          }

          // HACK: Chances are the Python encountered an error and "failed to pipe".
          // For convenience/QoL, gather the Python error message and include it in our own exception for immediate visibility.

          throw new WrapperException(processTaskString.Result, ex);
        }
      }
    }

    private bool HasSamplesInSelectedFrame(EditorState.FrameGroup o) => o.Frames[State.SelectedFrame].Samples.Count > 0;

    /// <summary>
    /// Values are sent as Int32 by their position, from 0 to 6, so the order of these members is
    /// part of the wire format.
    /// </summary>
    private enum Command {
      SetSamples,
      ClearSamples,
      Reset,
      RemoveObject,
      Propagate,
      ReadFrame,
      Export
    }
  }
}
