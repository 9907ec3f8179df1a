/*
 * Runs the header row of one timeline track. Initialize copies the track's Selection state into
 * the toggles, graphics, overlay and track root, then registers the handlers. Remove, enable,
 * lock, sampling and disable go through UndoHistory.RunCommand. The option toggles write straight
 * into Selection, and move up or down calls Playback.State.MoveTrack. Playback and Track must be
 * assigned before Initialize, and each Initialize call adds another set of listeners.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TrackHeaderPanel : MonoBehaviour
    {
        /// <summary>
        /// Playback.State.Tracks is the ordered track list that Initialize, RemoveTrack and the
        /// move handlers index into.
        /// </summary>
        public        TimelinePlayback Playback;
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the older field name.
        /// </summary>
        [FormerlySerializedAs("uiTrack")]
        public        TrackPanel       Track;
        [SerializeField] Button        removeButton;

        [FormerlySerializedAs("enableDsiableToggle")]
        [SerializeField] Toggle           enableDisableToggle;
        [SerializeField] Button           optionsButton;
        [SerializeField] GameObject       optionsFlyout;
        [SerializeField] Toggle           option1Toggle;
        [SerializeField] Toggle           option2Toggle;
        [SerializeField] Toggle           option3Toggle;
        [SerializeField] Toggle           option4Toggle;
        [SerializeField] Toggle           option5Toggle;
        [FormerlySerializedAs("lockGrapgic")]
        [SerializeField] GameObject       lockGraphic;
        [SerializeField] Toggle           lockToggle;
        [SerializeField] Button           moveDownButton;
        [SerializeField] OnHoverPrefabTooltip moveDownTooltip;
        [SerializeField] Button           moveUpButton;
        [SerializeField] OnHoverPrefabTooltip moveUpTooltip;
        [SerializeField] Toggle           samplingToggle;
        [SerializeField] GameObject       samplingOffGraphic;
        [SerializeField] GameObject       samplingOnGraphic;
        [FormerlySerializedAs("unlockGrapgic")]
        [SerializeField] GameObject       unlockGraphic;

        [SerializeField] Button disableButton;

        public void Initialize()
        {
            // isOn is set before any listener is added, so this start-up sync creates no lock
            // command.
            lockToggle.isOn                                        =  Track.Selection.Locked;
            lockGraphic.SetActive(lockToggle.isOn);
            unlockGraphic.SetActive(!lockToggle.isOn);
            // The overlay shows while locked, and SetAsLastSibling draws it above the track's
            // other children.
            Track.TrackOverlay.SetActive(Track.Selection.Locked);
            Track.TrackOverlay.transform.SetAsLastSibling();

            // The toggle mirrors Sampling, and TrackRoot is hidden while Sampling is true.
            enableDisableToggle.isOn                                         =  Track.Selection.Sampling;
            Track.TrackRoot.SetActive(!Track.Selection.Sampling);
            Track.TrackRoot.transform.SetAsLastSibling();

            samplingToggle.isOn                                        =  Track.Selection.SamplingAudio;
            samplingOnGraphic.SetActive(samplingToggle.isOn);
            samplingOffGraphic.SetActive(!samplingToggle.isOn);

            // The button opens optionsFlyout through FlyoutContainer.Show.
            optionsButton.onClick.AddListener(() => FlyoutContainer.Show(optionsFlyout,
                                                                         null, false));

            // SetIsOnWithoutNotify fills the toggle without firing OnOptionChanged, which is added
            // on the next line.
            option5Toggle
               .SetIsOnWithoutNotify(Track.Selection.SalientRightHandExpanded);
            option5Toggle.onValueChanged.AddListener(OnOptionChanged);

            option1Toggle
               .SetIsOnWithoutNotify(Track.Selection.ReachTracksExpanded);
            option1Toggle.onValueChanged.AddListener(OnOptionChanged);

            option2Toggle
               .SetIsOnWithoutNotify(Track.Selection.SalientBodyExpanded);
            option2Toggle.onValueChanged.AddListener(OnOptionChanged);

            option3Toggle
               .SetIsOnWithoutNotify(Track.Selection.SalientFaceExpanded);
            option3Toggle.onValueChanged.AddListener(OnOptionChanged);

            option4Toggle
               .SetIsOnWithoutNotify(Track.Selection.SalientLeftHandExpanded);
            option4Toggle.onValueChanged.AddListener(OnOptionChanged);

            enableDisableToggle.onValueChanged.AddListener(OnEnabledToggled);
            lockToggle.onValueChanged.AddListener(OnLockToggled);
            disableButton.onClick.AddListener(DisableTrack);
            removeButton.onClick.AddListener(RemoveTrack);
            moveDownButton.onClick.AddListener(MoveDown);
            moveUpButton.onClick.AddListener(MoveUp);
            samplingToggle.onValueChanged.AddListener(OnSamplingToggled);


            // IndexOf gives the track's current slot. With three tracks, slot 0 disables Up and
            // slot 2 disables Down, and a single track disables both.
            var trackIndex
                = Playback.State.Tracks
                   .IndexOf(Track.Selection);

            if (trackIndex == 0)
            {
                moveUpButton.interactable = false;
                moveUpTooltip.enabled      = false;
            }

            if (trackIndex == Playback.State.Tracks.Count - 1)
            {
                moveDownButton.interactable = false;
                moveDownTooltip.enabled      = false;
            }
        }

        void RemoveTrack()
        {
            // The command gets both the index at click time and the track object.
            UndoHistory.RunCommand(new RemoveTrackCommand(Playback.State.Tracks.IndexOf(Track.Selection),
                                                          Track.Selection));
        }

        /// <summary>
        /// isOn is not used; the command is built from the current Playback.State and Selection.
        /// </summary>
        void OnEnabledToggled(bool isOn) { UndoHistory.RunCommand(TrackToggleAction.Create(Playback.State, Track.Selection)); }

        /// <summary>
        /// Whichever toggle fired, all five Selection flags are copied from all five toggles, so
        /// they always match. Refresh then updates the open flyout.
        /// </summary>
        void OnOptionChanged(bool isOn)
        {
            Track.Selection.ReachTracksExpanded = option1Toggle.isOn;
            Track.Selection.SalientBodyExpanded = option2Toggle.isOn;
            Track.Selection.SalientFaceExpanded = option3Toggle.isOn;
            Track.Selection.SalientLeftHandExpanded = option4Toggle.isOn;
            Track.Selection.SalientRightHandExpanded = option5Toggle.isOn;
            FlyoutContainer.Refresh();
        }

        /// <summary>
        /// Like the other command handlers, it ignores isOn and runs through UndoHistory so the
        /// change can be undone.
        /// </summary>
        void OnLockToggled(bool isOn) { UndoHistory.RunCommand(TrackLockCommand.FromTrack(Playback.State, Track.Selection)); }

        /// <summary>
        /// The move handlers call MoveTrack directly with +1 or -1 and do not go through
        /// UndoHistory. A notification reports the move.
        /// </summary>
        void MoveDown()
        {
            Playback.State.MoveTrack(Track.Selection, 1);
            UI.Notification("Moved track down");
        }

        void MoveUp()
        {
            Playback.State.MoveTrack(Track.Selection, -1);
            UI.Notification("Moved track up");
        }

        /// <summary>
        /// The command is built from the current state, not from isOn.
        /// </summary>
        void OnSamplingToggled(bool isOn) { UndoHistory.RunCommand(TrackSamplingCommand.Create(Playback.State, Track.Selection)); }

        /// <summary>
        /// The disable button runs its own command, separate from the enable toggle's
        /// TrackToggleAction.
        /// </summary>
        void DisableTrack() { UndoHistory.RunCommand(DisableTrackCommand.ForTrack(Playback.State, Track.Selection)); }
    }
}
