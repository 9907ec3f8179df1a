/*
 * Defines the application's keyboard shortcuts as static IHotkeySection values, each holding one
 * or more HotkeyEntry key combinations, and polls Unity's legacy Input class to tell whether one
 * is held or was just pressed. A section matches when any of its entries matches. An entry matches
 * only when Ctrl, Shift and Alt are each held or released exactly as its flags say, and its key is
 * held or pressed or is None. Every check is gated by the shared flag read through IsSuspended:
 * setting it false turns shortcuts off at once, and setting it true turns them back on only after
 * two Task.Yield steps, with a token counter so that only the latest request takes effect.
 * NotifyClipNameChanged and OnSearchSelected drive that flag, the hotkeys property gathers
 * sections into one lazily built list, and GetKeysPrimary produces each one's label text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using static Brilemex.InputHandlers;

namespace Brilemex
{
    public static class InputHandlers
    {

        //IHotkeySection
        public static readonly IHotkeySection hkAddRemoveAnnotation = new IHotkeySection()
        {
            name = "Add/remove annotation",
            category = HotkeyCategory.Timeline,
            description = "Add or remove an annotation at the current frame.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    // Shift+A; exact modifier matching keeps it apart from plain A, which moves
                    // the camera left.
                    shift = true,
                    key = KeyCode.A,
                },
            },
        };

        /// <summary>
        /// Ctrl+B; plain B matches no section in this file.
        /// </summary>
        public static readonly IHotkeySection hkBladeTool = new IHotkeySection()
        {
            name = "Blade tool",
            category = HotkeyCategory.Timeline,
            description = "Split up Timeline at the Timeline marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.B,
                    control = true
                }
            },
        };
        /// <summary>
        /// Alt+X; the alt flag must match exactly, so X pressed with Ctrl or Shift added does not
        /// clear the markers.
        /// </summary>
        public static readonly IHotkeySection hkClearInAndOut = new IHotkeySection()
        {
            name = "Clear In and Out Markers",
            category = HotkeyCategory.Playback,
            description = "Remove the currently placed IN/OUT markers",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.X,
                    alt = true,
                }
            },
        };
        public static readonly IHotkeySection hkClearIn = new IHotkeySection()
        {
            name = "Clear In Marker",
            category = HotkeyCategory.Playback,
            description = "Remove the currently placed IN marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.I,
                    alt = true,
                }
            },
        };

        /// <summary>
        /// Alt+O, the same pattern as Alt+I: plain O sets the OUT marker and Ctrl+O loads a
        /// project.
        /// </summary>
        public static readonly IHotkeySection hkClearOut = new IHotkeySection()
        {
            name = "Clear Out Marker",
            category = HotkeyCategory.Playback,
            description = "Remove the currently placed OUT marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.O,
                    alt = true,
                }
            },
        };

        /// <summary>
        /// Ctrl+C copies clips, while Ctrl+Shift+C copies a pose; the shift check keeps the two
        /// from both firing on one press.
        /// </summary>
        public static readonly IHotkeySection hkCopySelected = new IHotkeySection()
        {
            name = "Copy clip/s",
            category = HotkeyCategory.Timeline,
            description = "Copy all currently selected clips",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.C,
                    control = true,
                }
            },
        };

        /// <summary>
        /// Plain Delete is also the combo of hkDeleteTake and hkRippleDelete, so all three sections
        /// report true on the same press; nothing in these sections tells them apart.
        /// </summary>
        public static readonly IHotkeySection hkDeleteClips = new IHotkeySection()
        {
            name = "Delete Clips",
            category = HotkeyCategory.Timeline,
            description = "If there are no IN/OUT markers, delete the currently selected clips",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Delete
                }
            },
        };
        public static readonly IHotkeySection hkDeleteTake = new IHotkeySection()
        {
            name = "Delete Take",
            category = HotkeyCategory.Take,
            description = "Delete the currently selected Take",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Delete
                }
            },
        };
        /// <summary>
        /// A None key with control makes this a hold-only modifier: GetAnyKey is true whenever Ctrl
        /// is held without Shift or Alt, whatever other key is down.
        /// </summary>
        public static readonly IHotkeySection hkDisableSnapping = new IHotkeySection()
        {
            name = "Disable Snapping",
            category = HotkeyCategory.Timeline,
            description = "Press and hold the shortcut key while dragging a clip on the timeline to prevent it from snapping",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.None,
                    control = true
                }
            },
        };
        /// <summary>
        /// Shift + None, the same combination as hkMultSelect, so holding Shift with no Ctrl or Alt
        /// satisfies both at once.
        /// </summary>
        public static readonly IHotkeySection hkCombineMove = new IHotkeySection()
        {
            name = "Combine move at edge",
            category = HotkeyCategory.Timeline,
            description = "Hold down shortcut key to be able to drag 2 clips edges at once, resizing both",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.None,
                    shift = true
                }
            },
        };
        /// <summary>
        /// Ctrl+E, while plain E moves the camera up and Shift+E selects the rotate tool.
        /// </summary>
        public static readonly IHotkeySection hkExport = new IHotkeySection()
        {
            name = "Export",
            category = HotkeyCategory.File,
            description = "Export the contents of the Timeline (uses IN/OUT markers)",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.E,
                    control = true
                }
            },
        };
        /// <summary>
        /// The six camera presets use the number-row keys Alpha1 to Alpha6, which GetKeysPrimary
        /// displays as the bare digits 1 to 6.
        /// </summary>
        public static readonly IHotkeySection hkFace = new IHotkeySection()
        {
            name = "Face Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Face of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha1
                },
            },
        };
        public static readonly IHotkeySection hkFrontCam = new IHotkeySection()
        {
            name = "Front Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Front of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha2
                },
            },
        };
        public static readonly IHotkeySection hkBackCam = new IHotkeySection()
        {
            name = "Back Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Back of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha3
                },
            },
        };
        public static readonly IHotkeySection hkLeftCam = new IHotkeySection()
        {
            name = "Left Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Left of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha4
                },
            },
        };
        public static readonly IHotkeySection hkRightCam = new IHotkeySection()
        {
            name = "Right Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Right of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha5
                },
            },
        };
        public static readonly IHotkeySection hkTopCam = new IHotkeySection()
        {
            name = "Top Camera Preset",
            category = HotkeyCategory.Viewport,
            description = "Make the camera jump to the Top of the selected character",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Alpha6
                },
            },
        };
        /// <summary>
        /// The six movement keys W, A, S, D, Q and E carry no modifier flags, so holding Ctrl,
        /// Shift or Alt makes them fail; Shift with W selects the move tool instead.
        /// </summary>
        public static readonly IHotkeySection hkMoveBack = new IHotkeySection()
        {
            name = "Move Camera Backward",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move the camera backward",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.S
                },
            },
        };
        public static readonly IHotkeySection hkMoveDown = new IHotkeySection()
        {
            name = "Move Camera Down",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move camera down",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Q
                },
            },
        };
        public static readonly IHotkeySection hkMoveForward = new IHotkeySection()
        {
            name = "Move Camera Forward",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move the camera forward",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.W
                },
            },
        };
        public static readonly IHotkeySection hkMoveLeft = new IHotkeySection()
        {
            name = "Move Camera Left",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move the camera to the left",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.A
                },
            },
        };
        public static readonly IHotkeySection hkMoveRight = new IHotkeySection()
        {
            name = "Move Camera Right",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move camera to the right",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.D
                },
            },
        };
        public static readonly IHotkeySection hkMoveUp = new IHotkeySection()
        {
            name = "Move Camera Up",
            category = HotkeyCategory.Viewport,
            description = "Hold key to move camera up",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.E
                },
            },
        };
        /// <summary>
        /// Plain F, with no modifiers allowed.
        /// </summary>
        public static readonly IHotkeySection hkToggleFullscreenTimeline = new IHotkeySection()
        {
            name = "Fullscreen Timeline",
            category = HotkeyCategory.Timeline,
            description = "Make timeline preview fullscreen",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.F
                }
            },
        };

        /// <summary>
        /// Shift+Y.
        /// </summary>
        public static readonly IHotkeySection hkInterpolateY = new IHotkeySection()
        {
            name = "Interpolate Y",
            category = HotkeyCategory.Timeline,
            description = "Interpolate the Y axis between in and out.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Y,
                    shift = true
                }
            },
        };

        /// <summary>
        /// Ctrl+I.
        /// </summary>
        public static readonly IHotkeySection hkImportVideo = new IHotkeySection()
        {
            name = "Import Video",
            category = HotkeyCategory.File,
            description = "Import a video file.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.I,
                    control = true
                }
            },
        };
        /// <summary>
        /// Ctrl+R, kept apart from Shift+R, which resets a pose.
        /// </summary>
        public static readonly IHotkeySection hkToggleWebCamRecording = new IHotkeySection()
        {
            name = "Toggle Webcam Recording",
            category = HotkeyCategory.File,
            description = "Enable/disable the webcam recording overlay.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.R,
                    control = true
                }
            },
        };
        public static readonly IHotkeySection hkLoadProject = new IHotkeySection()
        {
            name = "Load Project",
            category = HotkeyCategory.File,
            description = "Load an existing project",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.O,
                    control = true
                }
            },
        };

        /// <summary>
        /// Return key, which GetKeysPrimary shows by its enum name, Return.
        /// </summary>
        public static readonly IHotkeySection hkTrackMotion = new IHotkeySection()
        {
            name = "Track motion",
            category = HotkeyCategory.File,
            description = "Track motion with the currently assigned settings",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Return
                }
            },
        };
        /// <summary>
        /// Shares Shift + None with hkCombineMove; GetAnyKey is true for both whenever Shift is the
        /// only modifier held.
        /// </summary>
        public static readonly IHotkeySection hkMultSelect = new IHotkeySection()
        {
            name = "Select muliple clips",
            category = HotkeyCategory.Timeline,
            description = "Hold down shortcut key and press on a timeline clip to add to currently selected clips",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.None,
                    shift = true
                }
            },
        };
        public static readonly IHotkeySection hkNewProject = new IHotkeySection()
        {
            name = "New Project",
            category = HotkeyCategory.File,
            description = "Start a new project",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.N,
                    control = true
                }
            },
        };
        /// <summary>
        /// Down arrow, shown by GetKeysPrimary as ↓; the up arrow steps to the previous clip, and
        /// left and right arrows step frames.
        /// </summary>
        public static readonly IHotkeySection hkNextClip = new IHotkeySection()
        {
            name = "Next Clip",
            category = HotkeyCategory.Timeline,
            description = "Make the Timeline marker jump to the next clip",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.DownArrow
                }
            },
        };
        public static readonly IHotkeySection hkNextFrame = new IHotkeySection()
        {
            name = "Next Frame",
            category = HotkeyCategory.Playback,
            description = "Jump to the next frame",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.RightArrow
                }
            },
        };
        /// <summary>
        /// Backspace, shown by its enum name.
        /// </summary>
        public static readonly IHotkeySection hkNormalDelete = new IHotkeySection()
        {
            name = "Normal Delete",
            category = HotkeyCategory.Timeline,
            description = "Delete the content in between the IN/OUT markers",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Backspace
                }
            },
        };
        /// <summary>
        /// Ctrl+V; Ctrl+Shift+V pastes a pose and plain V toggles the skeleton display, each kept
        /// apart by the exact modifier checks.
        /// </summary>
        public static readonly IHotkeySection hkPaste = new IHotkeySection()
        {
            name = "Paste clip/s",
            category = HotkeyCategory.Timeline,
            description = "Paste all copied clips on track they were copied from, at Timeline marker or at end",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.V,
                    control = true
                }
            },
        };
        public static readonly IHotkeySection hkPreviousClip = new IHotkeySection()
        {
            name = "Previous Clip",
            category = HotkeyCategory.Timeline,
            description = "Make the Timeline marker jump to the previous clip",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.UpArrow
                }
            },
        };
        public static readonly IHotkeySection hkPreviousFrame = new IHotkeySection()
        {
            name = "Previous Frame",
            category = HotkeyCategory.Playback,
            description = "Jump to the previous frame",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.LeftArrow
                }
            },
        };
        /// <summary>
        /// Two entries, either of which triggers Redo; Ctrl+Shift+Z differs from Undo's Ctrl+Z only
        /// by Shift, and Undo's entry fails while Shift is held.
        /// </summary>
        public static readonly IHotkeySection hkRedo = new IHotkeySection()
        {
            name = "Redo",
            category = HotkeyCategory.File,
            description = "Redo the last command that was undone",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Z,
                    control = true,
                    shift = true
                },
                new()
                {
                    key = KeyCode.Y,
                    control = true,
                }
            },
        };
        /// <summary>
        /// Plain Delete again, identical to the combos of hkDeleteClips and hkDeleteTake.
        /// </summary>
        public static readonly IHotkeySection hkRippleDelete = new IHotkeySection()
        {
            name = "Ripple Delete",
            category = HotkeyCategory.Timeline,
            description = "Delete the content in between the IN/OUT markers, and move everything past the OUT marker to the IN marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Delete
                }
            },
        };
        /// <summary>
        /// Ctrl+S; its shift flag is false, so Ctrl+Shift+S matches only Save As.
        /// </summary>
        public static readonly IHotkeySection hkSave = new IHotkeySection()
        {
            name = "Save Project",
            category = HotkeyCategory.File,
            description = "Save the current project",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.S,
                    control = true
                }
            },
        };
        /// <summary>
        /// Ctrl+Shift+S.
        /// </summary>
        public static readonly IHotkeySection hkSaveAs = new IHotkeySection()
        {
            name = "Save Project As",
            category = HotkeyCategory.File,
            description = "Save the current project as new",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.S,
                    control = true,
                    shift = true
                }
            },
        };
        public static readonly IHotkeySection hkSetIn = new IHotkeySection()
        {
            name = "Set In Marker",
            category = HotkeyCategory.Playback,
            description = "Set the IN marker to the position of the Timeline marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.I
                }
            },
        };
        public static readonly IHotkeySection hkSetOut = new IHotkeySection()
        {
            name = "Set Out Marker",
            category = HotkeyCategory.Playback,
            description = "Set the OUT marker to the position of the Timeline marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.O
                }
            },
        };
        /// <summary>
        /// Plain V; fails whenever Ctrl is held, which leaves Ctrl+V to the paste sections.
        /// </summary>
        public static readonly IHotkeySection hkToggleSkeletonVis = new IHotkeySection()
        {
            name = "Toggle Skeleton Visualization (Video)",
            category = HotkeyCategory.File,
            description = "Show or hide the skeleton visualization for videos that contain mocap.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.V
                }
            },
        };
        /// <summary>
        /// Shift+L.
        /// </summary>
        public static readonly IHotkeySection hkToggleLooping = new IHotkeySection()
        {
            name = "Toggle Loop",
            category = HotkeyCategory.Playback,
            description = "Toggle looping between in and out.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.L,
                    shift = true
                }
            },
        };
        /// <summary>
        /// Space, shown by its enum name.
        /// </summary>
        public static readonly IHotkeySection hkTogglePlayback = new IHotkeySection()
        {
            name = "Toggle Playback",
            category = HotkeyCategory.Playback,
            description = "Play/pause playback.",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Space
                }
            },
        };
        /// <summary>
        /// Ctrl+Z; fails while Shift is held, leaving Ctrl+Shift+Z to Redo.
        /// </summary>
        public static readonly IHotkeySection hkUndo = new IHotkeySection()
        {
            name = "Undo",
            category = HotkeyCategory.File,
            description = "Undo the last command",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.Z,
                    control = true
                }
            },
        };

        /// <summary>
        /// Backing list for hotkeys, null until the first read fills it through ??= and then reused
        /// on every later read. Because hotkeys is a property, the list is built only after all
        /// static fields, including the pose sections declared further down, have been initialized.
        /// As a field initializer it would run in textual order and capture null for those later
        /// fields.
        /// </summary>
        static List<IHotkeySection> _hotkeys;

        //Place in them in list
        public static IReadOnlyList<IHotkeySection> hotkeys => _hotkeys ??= new List<IHotkeySection>
        {
            hkMultSelect,
            hkDeleteTake,
            hkExport,
            hkNewProject,
            hkLoadProject,
            hkSave,
            hkSaveAs,
            hkBladeTool,
            hkFrontCam,
            hkBackCam,
            hkRightCam,
            hkLeftCam,
            hkTopCam,
            hkFace,
            hkMoveForward,
            hkMoveBack,
            hkMoveLeft,
            hkMoveRight,
            hkMoveUp,
            hkMoveDown,
            hkTogglePlayback,
            hkPreviousClip,
            hkNextClip,
            hkPreviousFrame,
            hkNextFrame,
            hkNormalDelete,
            hkRippleDelete,
            hkDeleteClips,
            hkSetIn,
            hkSetOut,
            hkClearIn,
            hkClearOut,
            hkClearInAndOut,
            hkRedo,
            hkUndo,
            hkDisableSnapping,
            hkCopySelected,
            hkPaste,
            hkTrackMotion,
            hkToggleFullscreenTimeline,
            hkCombineMove,
            hkAddOrTogglePose,
            hkDeletePose,
            hkAddRemoveAnnotation,
            hkToggleSkeletonVis,
            hkCopyPose,
            hkPastePose,
            hkMoveTool,
            hkRotateTool,
            hkResetPose,
            hkToggleLooping,
            hkToggleWebCamRecording,
            hkImportVideo
        };
        /// <summary>
        /// Describes one shortcut: its display name, description, category and the key combinations
        /// that trigger it. The properties only pass through to private fields, and combos is read
        /// on each query, so replacing the array changes matching straight away. Both scan methods
        /// stop at the first entry that matches.
        /// </summary>
        public sealed class IHotkeySection
        {
            public HotkeyEntry[] combos // Either of these need to be true to activate
            {
                get => _combos;
                set => _combos = value;
            }
            private HotkeyEntry[] _combos;
            public string description
            {
                get => _description;
                set => _description = value;
            }
            private string _description;

            public HotkeyCategory category
            {
                get => _category;
                set => _category = value;
            }
            private HotkeyCategory _category;

            public string name
            {
                get => _name;
                set => _name = value;
            }
            private string _name;

            /// <summary>
            /// Reports whether the shortcut is held this frame, which suits continuous actions such
            /// as camera movement. Returns false for an empty combos array; a null array makes the
            /// foreach throw.
            /// </summary>
            public bool GetAnyKey()
            {
                foreach(var key in combos)
                {
                    if (key.GetKeys())
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Same scan as GetAnyKey but through GetKeysDown, so for normal keys it is true only
            /// in the frame the key went down.
            /// </summary>
            public bool GetAnyKeyDown()
            {
                foreach (var key in combos)
                {
                    if (key.GetKeysDown())
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Builds the label from the first combo only, so Redo shows as CTRL + SHIFT + Z and
            /// its Ctrl+Y alternative is not listed. An empty combos array makes the index throw.
            /// </summary>
            public string GetKeysPrimary()
            {
                return combos[0].GetKeysPrimary();
            }
        }

        /// <summary>
        /// One key combination. Each modifier flag is a requirement in both directions: true
        /// requires that modifier held and false requires it released, so plain S (camera backward)
        /// and Ctrl+S (save) can never match at the same moment.
        /// </summary>
        public sealed class HotkeyEntry
        {
            public bool shift = false;
            public bool alt = false;
            public bool control = false;
            public KeyCode key = KeyCode.None;

            /// <summary>
            /// Trace for Ctrl+S with hkSave's entry (control true, shift and alt false): shortcuts
            /// enabled, ControlHeld true, Shift and Alt not held, key not None, then
            /// Input.GetKey(S) decides. With hkMoveBack's entry (control false) the same keys fail
            /// at the second control check.
            /// </summary>
            public bool GetKeys()
            {
                // The enabled flag is read through IsSuspended; while shortcuts are turned off,
                // nothing matches whatever keys are down.
                if (!IsSuspended)
                    return false;

                if (control && !ControlHeld())
                    return false;
                if (!control && ControlHeld())
                    return false;

                if (shift && !ShiftHeld())
                    return false;
                if (!shift && ShiftHeld())
                    return false;

                // AltHeld also counts AltGr, so while AltGr is held every entry with alt false
                // fails.
                if (alt && !AltHeld())
                    return false;
                if (!alt && AltHeld())
                    return false;

                // A None key makes the entry modifier-only: it matches whenever exactly these
                // modifiers are held, regardless of other keys. For example Shift alone, or Shift
                // with K, satisfies the Shift + None entries of hkMultSelect and hkCombineMove.
                if (key == KeyCode.None)
                    return true;

                if (!IsSuspended)
                    return false;

                // Input.GetKey stays true on every frame the key is held down.
                return Input.GetKey(key);
            }

            /// <summary>
            /// Same exact-modifier rules as GetKeys, but the final test uses Input.GetKeyDown, true
            /// only in the frame the key was pressed. Modifiers are still read as held, so pressing
            /// S while Ctrl is already down fires Ctrl+S.
            /// </summary>
            public bool GetKeysDown()
            {
                if (!IsSuspended)
                    return false;

                if (control && !ControlHeld())
                    return false;
                if (!control && ControlHeld())
                    return false;

                if (shift && !ShiftHeld())
                    return false;
                if (!shift && ShiftHeld())
                    return false;

                if (alt && !AltHeld())
                    return false;
                if (!alt && AltHeld())
                    return false;

                // With a None key there is no press to detect, so this returns true on every frame
                // the modifiers are held, not only the first, and GetAnyKeyDown behaves like
                // GetAnyKey for such sections.
                if (key == KeyCode.None)
                    return true;

                if (!IsSuspended)
                    return false;

                return Input.GetKeyDown(key);
            }

            /// <summary>
            /// Builds display text with modifiers always in the order CTRL, SHIFT, ALT regardless
            /// of declaration order, so hkPastePose, initialized as control, key, shift, shows as
            /// CTRL + SHIFT + V.
            /// </summary>
            public string GetKeysPrimary()
            {
                string str = "";

                if (control)
                    str += "CTRL + ";
                if (shift)
                    str += "SHIFT + ";
                if (alt)
                    str += "ALT + ";

                //Clean up keycode
                str += key switch
                {
                    KeyCode.Alpha0 => "0",
                    KeyCode.Alpha1 => "1",
                    KeyCode.Alpha2 => "2",
                    KeyCode.Alpha3 => "3",
                    KeyCode.Alpha4 => "4",
                    KeyCode.Alpha5 => "5",
                    KeyCode.Alpha6 => "6",
                    KeyCode.Alpha7 => "7",
                    KeyCode.Alpha8 => "8",
                    KeyCode.Alpha9 => "9",
                    KeyCode.LeftArrow => "←",
                    KeyCode.RightArrow => "→",
                    KeyCode.UpArrow => "↑",
                    KeyCode.DownArrow => "↓",
                    _ => key.ToString(), // default case
                };



                // Keys outside the switch fall back to the enum name, such as Return, Delete or
                // Space, and a None key yields the text None, so hkDisableSnapping shows as CTRL +
                // None.
                return str;
            }
        }



        /// <summary>
        /// Groups shortcuts for presentation; each section holds one category. The members carry
        /// their default numbers, File as 0 through Pose as 5, so reordering them changes their
        /// integer values.
        /// </summary>
        public enum HotkeyCategory
        {
            File,
            Playback,
            Timeline,
            Take,
            Viewport,
            Pose
        }

        /// <summary>
        /// Reading returns the enabled flag. Setting false turns shortcuts off at once; setting
        /// true leaves the flag unchanged for now and schedules the re-enable in SetUIIgnoring, so
        /// a value written as true does not read back as true until two yields have passed.
        /// </summary>
        public static bool IsSuspended { get => _enabled; set {
                if (value)
                {
                    SetUIIgnoring();
                }
                else
                {
                    // Clearing before bumping the token means every query after this line fails at
                    // once, and the increment makes any re-enable already waiting find a newer
                    // token and do nothing.
                    _enabled = false;
                    _resumeToken++;
                }
            } }

        /// <summary>
        /// Starts true, so shortcuts work from the first frame without any call to the setter.
        /// </summary>
        static bool _enabled = true;
        /// <summary>
        /// Generation counter shared by the setter and SetUIIgnoring; each disable and each
        /// re-enable request increments it. Only equality is compared, so wrapping past
        /// int.MaxValue in the default unchecked context does not change the outcome.
        /// </summary>
        static int _resumeToken;

        /// <summary>
        /// Runs as async void, so the setter returns before the flag changes and nothing can await
        /// it. Two true sets in a row each increment the token, so only the later continuation
        /// re-enables.
        /// </summary>
        static async void SetUIIgnoring()
        {
            // Two yields defer the re-enable until the continuation has been posted twice to the
            // current synchronization context. A key pressed in the same step that ended text
            // input is then not read as a shortcut. A re-enable that is still pending is dropped
            // if IsSuspended is set false in the meantime.
            int token = ++_resumeToken;
            await Task.Yield();
            await Task.Yield();
            if (token == _resumeToken)
                _enabled = true;
        }

        /// <summary>
        /// Reports false while shortcuts are off; otherwise true if either Alt key or AltGr is
        /// held.
        /// </summary>
        static bool AltHeld()
        {
            if (!IsSuspended)
                return false;

            return Input.GetKey(KeyCode.AltGr) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
        }

        /// <summary>
        /// Reports false while shortcuts are off; otherwise true if either Ctrl key is held.
        /// </summary>
        static bool ControlHeld()
        {
            if (!IsSuspended)
                return false;

            return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        }

        /// <summary>
        /// Reports false while shortcuts are off; otherwise true if either Shift key is held.
        /// </summary>
        static bool ShiftHeld()
        {
            if (!IsSuspended)
                return false;

            return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        }

        /// <summary>
        /// Turns shortcuts back on after the two-yield delay and drops the EventSystem's current
        /// selection, taking focus away from the selected UI object. Its string argument is not
        /// read.
        /// </summary>
        public static void NotifyClipNameChanged(string str)
        {
            IsSuspended = true;

            var eventSystem = EventSystem.current;
            // SetSelectedGameObject is skipped while the EventSystem is already in the middle of a
            // selection change, which Unity refuses with an error.
            if (!eventSystem.alreadySelecting)
                eventSystem.SetSelectedGameObject(null);
        }
        /// <summary>
        /// Turns shortcuts off immediately, so plain-key shortcuts such as W or Space do not fire,
        /// and cancels a re-enable still waiting from NotifyClipNameChanged. Its string argument is
        /// not read.
        /// </summary>
        public static void OnSearchSelected(string str)
        {
            IsSuspended = false;
        }

        /// <summary>
        /// Plain K, while Shift+K deletes a pose; holding Shift makes this entry fail.
        /// </summary>
        public static readonly IHotkeySection hkAddOrTogglePose = new IHotkeySection
        {
            name = "Add or Toggle Pose",
            category = HotkeyCategory.Timeline,
            description = "Adds or toggles a pose at the timeline marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    key = KeyCode.K,
                }
            }
        };

        /// <summary>
        /// Shift+K; the same press also satisfies the Shift + None sections.
        /// </summary>
        public static readonly IHotkeySection hkDeletePose = new IHotkeySection
        {
            name = "Delete Pose",
            category = HotkeyCategory.Timeline,
            description = "Delete pose at the timeline marker",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    shift = true,
                    key = KeyCode.K,
                }
            }
        };

        /// <summary>
        /// Ctrl+Shift+C, distinct from Ctrl+C for clips.
        /// </summary>
        public static readonly IHotkeySection hkCopyPose = new IHotkeySection
        {
            name = "Copy Pose",
            category = HotkeyCategory.Pose,
            description = "Copy the current pose",
            combos = new HotkeyEntry[]
            {
                new HotkeyEntry()
                {
                    key = KeyCode.C,
                    control = true,
                    shift = true
                }
            }
        };

        /// <summary>
        /// Ctrl+Shift+V; the order of flags in the initializer has no effect on matching.
        /// </summary>
        public static readonly IHotkeySection hkPastePose = new IHotkeySection
        {
            name = "Paste Pose",
            category = HotkeyCategory.Pose,
            description = "Paste the saved pose",
            combos = new HotkeyEntry[]
            {
                new HotkeyEntry()
                {
                    control = true,
                    key = KeyCode.V,
                    shift = true
                }
            }
        };

        /// <summary>
        /// Shift+W, while plain W moves the camera forward; holding Shift with W also satisfies the
        /// Shift + None sections.
        /// </summary>
        public static readonly IHotkeySection hkMoveTool = new IHotkeySection
        {
            name = "Move Tool",
            category = HotkeyCategory.Pose,
            description = "Select the move tool",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    shift = true,
                    key = KeyCode.W,
                }
            }
        };

        /// <summary>
        /// Shift+E, apart from plain E for camera up and Ctrl+E for export.
        /// </summary>
        public static readonly IHotkeySection hkRotateTool = new IHotkeySection
        {
            name = "Rotate Tool",
            category = HotkeyCategory.Pose,
            description = "Select the rotate tool",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    shift = true,
                    key = KeyCode.E
                }
            }
        };

        /// <summary>
        /// Shift+R, apart from Ctrl+R for webcam recording.
        /// </summary>
        public static readonly IHotkeySection hkResetPose = new IHotkeySection
        {
            name = "Reset Pose",
            category = HotkeyCategory.Pose,
            description = "Resets the current pose back to before any editing took place",
            combos = new HotkeyEntry[]
            {
                new()
                {
                    shift = true,
                    key = KeyCode.R
                }
            }
        };
    }
}
