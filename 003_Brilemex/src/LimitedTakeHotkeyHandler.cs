/*
 * Polls hotkeys every frame and turns them into playback, seek, camera and preset actions on
 * objects found once at startup, sending take seek, skip and range changes through the command bus
 * and the rest as direct calls.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Brilemex
{
    public sealed class LimitedTakeHotkeyHandler : MonoBehaviour
    {
        private CamerasPanel _camerasPanel;
        private CurrentProject _currentProject;
        private TakePlayback _takePlayback;

        /// <summary>
        /// FindObjectsInactive.Include lets these be found even while their objects are disabled
        /// when this wakes.
        /// </summary>
        private void Awake()
        {
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            _takePlayback = FindAnyObjectByType<TakePlayback>(FindObjectsInactive.Include);
            _camerasPanel = FindAnyObjectByType<CamerasPanel>(FindObjectsInactive.Include);
        }

        private void Update()
        {
            // While the app is blocked no hotkey is read, including held preset keys.
            if (AppState.IsBlocked) return;

            // The one-step key wins over the Fps-step key if both go down in the same frame; null
            // and Fps are the only step values passed, and the same pairing is used for skipping
            // below.
            if (HotkeyInput.Previous1.WasPressedThisFrame() && _takePlayback.Take != null)
                CommandBus.Execute(new TakeSeekCommand(_takePlayback.Take, null));
            else if (HotkeyInput.Previous60.WasPressedThisFrame() && _takePlayback.Take != null)
                CommandBus.Execute(new TakeSeekCommand(_takePlayback.Take, _takePlayback.Fps));

            if (HotkeyInput.Next1.WasPressedThisFrame() && _takePlayback.Take != null)
                CommandBus.Execute(new TakeSkipCommand(_takePlayback.Take, null));
            else if (HotkeyInput.Next60.WasPressedThisFrame() && _takePlayback.Take != null)
                CommandBus.Execute(new TakeSkipCommand(_takePlayback.Take, _takePlayback.Fps));

            // Both range bounds are passed as null.
            if (HotkeyInput.TakeRange.WasPressedThisFrame() && _takePlayback.Take != null)
                CommandBus.Execute(new TakeRangeCommand(_takePlayback.Take, null, null));

            // Converts the current time to a frame index, steps one frame and converts back, so
            // the result is a frame-aligned time on the project timeline, not the take's own, and
            // not the old time plus a fixed delta.
            if (HotkeyInput.PreviousFrame.WasPressedThisFrame())
                _takePlayback.SetTime(_currentProject.Timeline.FrameToTime(_currentProject.Timeline.TimeToFrame(_takePlayback.Time) - 1));

            if (HotkeyInput.NextFrame.WasPressedThisFrame())
                _takePlayback.SetTime(_currentProject.Timeline.FrameToTime(_currentProject.Timeline.TimeToFrame(_takePlayback.Time) + 1));

            // Start and end come straight from playback: zero and the take's Duration.
            if (HotkeyInput.GoToStart.WasPressedThisFrame())
                _takePlayback.SetTime(0f);

            if (HotkeyInput.GoToEnd.WasPressedThisFrame())
                _takePlayback.SetTime(_takePlayback.Duration);

            // Playback and frame keys below run whether or not a take is set, unlike the command
            // keys above.
            if (HotkeyInput.TogglePlay.WasPressedThisFrame())
                _takePlayback.TogglePlay();

            // Camera selection fires once per key press.
            if (HotkeyInput.Camera1.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera1();

            if (HotkeyInput.Camera2.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera2();

            if (HotkeyInput.Camera3.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera3();

            if (HotkeyInput.Camera4.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera4();

            if (HotkeyInput.Camera5.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera5();

            if (HotkeyInput.Camera6.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera6();

            if (HotkeyInput.Camera7.WasPressedThisFrame())
                _camerasPanel.Switcher.SelectCamera7();

            // Presets use IsPressed, so a held key re-applies its preset on every frame it stays
            // down.
            if (HotkeyInput.CameraPreset1.IsPressed())
                _camerasPanel.Switcher.ApplyPreset1();

            if (HotkeyInput.CameraPreset2.IsPressed())
                _camerasPanel.Switcher.ApplyPreset2();

            if (HotkeyInput.CameraPreset3.IsPressed())
                _camerasPanel.Switcher.ApplyPreset3();

            if (HotkeyInput.CameraPreset4.IsPressed())
                _camerasPanel.Switcher.ApplyPreset4();

            if (HotkeyInput.CameraPreset5.IsPressed())
                _camerasPanel.Switcher.ApplyPreset5();

            if (HotkeyInput.CameraPreset6.IsPressed())
                _camerasPanel.Switcher.ApplyPreset6();
        }
    }
}
