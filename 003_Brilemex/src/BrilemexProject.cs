/*
 * Keeps a project's editing state (selection, panels, focus, capture devices, active section) in
 * StateCell and TrackedList2 holders, alongside its content: brilemexs, takes, textures,
 * directional light, frame rate and timeline. Selection setters call each other, so the order of
 * their steps decides what ends up selected. Load rebuilds the object graph through a
 * TrackRegistry that is filled one step at a time. ToSerialized first gives every take, clip and
 * brilemex an id in an IdIndexer and then asks each object to serialize itself with it. A
 * frame-rate change converts the timeline's in and out points to the new rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Holds one project's editing state and its stored form. Selection is kept exclusive: choosing
    /// a take, a brilemex, the recording or clips clears the other kinds. The default constructor
    /// subscribes to frame-rate changes and the loading constructor does not.
    /// </summary>
    public sealed class BrilemexProject : IDisposable
    {
        #region Properties
        /// <summary>
        /// Each StateCell here is built from an initial value, null and a name string, and its
        /// property reads and writes the cell's Value; focus starts as Fixed.
        /// </summary>
        private readonly StateCell<FocusMode> _focus = new StateCell<FocusMode>(FocusMode.Fixed, null, "Focus");
        public FocusMode Focus
        {
            get => _focus.Value;
            set => _focus.Value = value;
        }

        /// <summary>
        /// Exposed read-only, so changes go through AddClip, AddClips, AddSelectedClip,
        /// RemoveSelectedClip and ClearSelectedClips.
        /// </summary>
        private readonly TrackedList2<RuntimeClip> _selectedClips = new TrackedList2<RuntimeClip>();
        public IReadOnlyList<RuntimeClip> SelectedClips => _selectedClips;

        private readonly StateCell<PlayableTake> _selectedTake = new StateCell<PlayableTake>(null, null, "SelectedTake");
        /// <summary>
        /// A non-null take becomes the only selection and reopens the context panel. Selecting a
        /// take while the Timeline section is active switches to Takes. The section change happens
        /// before the new value is stored.
        /// </summary>
        public PlayableTake SelectedTake
        {
            get => _selectedTake.Value;
            set
            {
                // The clearing setters are called with false or null, so they only store their
                // value and never call back into this setter.
                if (value != null)
                {
                    ClearSelectedClips();
                    IsRecordingSelected = false;
                    SelectedBrilemex = null;
                    IsContextPanelCollapsed = false;
                }

                // A null value never changes the section, and neither does a section of None: only
                // Timeline is switched to Takes.
                if (value != null && ActiveSection == Mode.Timeline)
                    ActiveSection =
                        Mode.Takes;
                _selectedTake.Value = value;
            }
        }

        /// <summary>
        /// No other selection setter touches this cell or the salient-region cell below, so they
        /// survive when a take, clip, brilemex or the recording is selected.
        /// </summary>
        private readonly StateCell<TimelineTrack> _selectedTrack = new StateCell<TimelineTrack>(null, null, null);
        public TimelineTrack SelectedTrack
        {
            get => _selectedTrack.Value;
            set => _selectedTrack.Value = value;
        }

        private readonly StateCell<SalientRegion?> _selectedSalientRegion = new StateCell<SalientRegion?>(default, null, null);
        public SalientRegion? SelectedSalientRegion
        {
            get => _selectedSalientRegion.Value;
            set => _selectedSalientRegion.Value = value;
        }

        /// <summary>
        /// Every selection setter given a non-null or true value sets this to false; nothing in
        /// this class sets it to true.
        /// </summary>
        private readonly StateCell<bool> _isContextPanelCollapsed = new StateCell<bool>(false, null, "ContextPanelIsCollapsed");
        public bool IsContextPanelCollapsed
        {
            get => _isContextPanelCollapsed.Value;
            set => _isContextPanelCollapsed.Value = value;
        }

        private readonly StateCell<bool> _isRecordingSelected = new StateCell<bool>(false, null, "RecordingIsSelected");
        public bool IsRecordingSelected
        {
            get => _isRecordingSelected.Value;
            set
            {
                // SelectedTake = null below only stores null and leaves ActiveSection alone,
                // because that setter acts only on a non-null take.
                if (value)
                {
                    ClearSelectedClips();
                    SelectedBrilemex = null;
                    SelectedTake = null;
                    IsContextPanelCollapsed = false;
                }

                // Setting false skips the block above and only stores the flag, leaving other
                // selections as they were.
                _isRecordingSelected.Value = value;
            }
        }
        /// <summary>
        /// A plain property outside any StateCell; neither Load nor ToSerialized reads or writes
        /// it.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Both video-panel flags start visible and, like the selected webcam and microphone, are
        /// left out of the serialized project.
        /// </summary>
        private readonly StateCell<bool> _isVideoPanelVisible = new StateCell<bool>(true, null, "refShowVideoPanel");
        public bool IsVideoPanelVisible
        {
            get => _isVideoPanelVisible.Value;
            set => _isVideoPanelVisible.Value = value;
        }

        private readonly StateCell<bool> _isTakeVideoPanelVisible = new StateCell<bool>(true, null, "refShowTakeVideoPanel");
        public bool IsTakeVideoPanelVisible
        {
            get => _isTakeVideoPanelVisible.Value;
            set => _isTakeVideoPanelVisible.Value = value;
        }

        /// <summary>
        /// Starts as null, meaning no device is chosen.
        /// </summary>
        private readonly StateCell<CameraCapture.WebcamProfileList?> _selectedWebcam = new StateCell<CameraCapture.WebcamProfileList?>(default, null, "Project.SelectedWebcam");
        public CameraCapture.WebcamProfileList? SelectedWebcam
        {
            get => _selectedWebcam.Value;
            set => _selectedWebcam.Value = value;
        }

        private readonly StateCell<CameraCapture.MicrophoneInfo?> _selectedMicrophone = new StateCell<CameraCapture.MicrophoneInfo?>(default, null, "Project.SelectedMicrophone");
        public CameraCapture.MicrophoneInfo? SelectedMicrophone
        {
            get => _selectedMicrophone.Value;
            set => _selectedMicrophone.Value = value;
        }

        private readonly StateCell<Brilemex> _selectedBrilemex = new StateCell<Brilemex>(null, null, "SelectedBrilemex");
        /// <summary>
        /// The value is stored before the other selections are cleared, unlike SelectedTake. The
        /// setters it calls in turn do not reset it, because they only clear brilemexs when given
        /// a non-null or true value.
        /// </summary>
        public Brilemex SelectedBrilemex
        {
            get => _selectedBrilemex.Value;
            set
            {
                // Setting null only stores it and clears nothing else.
                _selectedBrilemex.Value = value;
                if (value != null)
                {
                    ClearSelectedClips();
                    SelectedTake = null;
                    IsRecordingSelected = false;
                    IsContextPanelCollapsed = false;
                }
            }
        }

        /// <summary>
        /// The take being dragged onto the timeline; TakeInsertCommand places it and clears it.
        /// </summary>
        public PlayableTake TakeDragDropWaiting { get; set; }

        /// <summary>
        /// Clips shown under the pointer while a take is dragged; the fit test ignores them.
        /// </summary>
        public List<RuntimeClip> TakeDragDropTransientClipWithTakes { get; } = new List<RuntimeClip>();

        /// <summary>
        /// Returned as the mutable list itself, so callers add and remove directly; Dispose later
        /// disposes every entry still in it.
        /// </summary>
        private readonly TrackedList2<Brilemex> _brilemexs = new TrackedList2<Brilemex>();
        public TrackedList2<Brilemex> Brilemexs => _brilemexs;

        private readonly TrackedList2<PlayableTake> _takes = new TrackedList2<PlayableTake>();
        public TrackedList2<PlayableTake> Takes => _takes;

        /// <summary>
        /// May be null: Load passes null when the stored project has no light, and ToSerialized
        /// then writes null through the ?. call.
        /// </summary>
        private DirectionalLightSnapshot _directionalLight;
        public DirectionalLightSnapshot DirectionalLight
        {
            get => _directionalLight;
            set => _directionalLight = value;
        }

        /// <summary>
        /// The one Timebase shared with the timeline and each new take's AnimationSet; its Changed
        /// event is wired only by the default constructor.
        /// </summary>
        private readonly Timebase _frameRate = new Timebase();
        public Timebase FrameRate => _frameRate;

        /// <summary>
        /// Both save fields stay empty strings until Load copies them or ToSerialized stamps them;
        /// their setters are private.
        /// </summary>
        private string _lastSavedByApplicationName = "";
        public string LastSavedByApplicationName
        {
            get => _lastSavedByApplicationName;
            private set => _lastSavedByApplicationName = value;
        }

        private string _lastSavedTimestamp = "";
        public string LastSavedTimestamp
        {
            get => _lastSavedTimestamp;
            private set => _lastSavedTimestamp = value;
        }

        /// <summary>
        /// Starts at 1 and is only copied by Load and ToSerialized; AddTake does not advance it.
        /// </summary>
        private int _nextAvailableTakeNumber = 1;
        public int NextAvailableTakeNumber
        {
            get => _nextAvailableTakeNumber;
            set => _nextAvailableTakeNumber = value;
        }

        /// <summary>
        /// Starts at 0 and, like the take number, is round-tripped through Load and ToSerialized
        /// without being changed here.
        /// </summary>
        private int _nextPrimeColor;
        public int NextPrimeColor
        {
            get => _nextPrimeColor;
            set => _nextPrimeColor = value;
        }

        private readonly TrackedList2<TextureMeshSource> _skyboxTextures = new TrackedList2<TextureMeshSource>();
        public TrackedList2<TextureMeshSource> SkyboxTextures => _skyboxTextures;

        private readonly TrackedList2<TextureMeshSource> _twoDimensionalTextures = new TrackedList2<TextureMeshSource>();
        public TrackedList2<TextureMeshSource> TwoDimensionalTextures => _twoDimensionalTextures;

        /// <summary>
        /// Built by the default constructor around FrameRate, or handed in already built by Load.
        /// </summary>
        private readonly TimelineController _timeline;
        public TimelineController Timeline => _timeline;

        /// <summary>
        /// A new project opens on the Takes section.
        /// </summary>
        private readonly StateCell<Mode> _activeSection = new StateCell<Mode>(
            Mode.Takes, null,
            "CurrentProject.ActiveSection");
        public Mode ActiveSection
        {
            get => _activeSection.Value;
            set => _activeSection.Value = value;
        }
        #endregion

        #region Constructors

        public BrilemexProject()
        {
            // The timeline gets FrameRate before the handler is attached, so building it triggers
            // no rescale.
            _timeline = new TimelineController(FrameRate);
            FrameRate.Changed += OnFrameRateChanged;
        }

        public BrilemexProject(
            TimelineController timeline,
            DirectionalLightSnapshot directionalLight)
        {
            // FrameRate keeps its field-initializer Timebase here; Load sets the rate afterwards
            // through the object initializer.
            _timeline = timeline;
            DirectionalLight = directionalLight;
        }
        #endregion

        #region Methods
        public PlayableTake AddTake(string filePath, int width, int height,
            Timebase timebase, int preferredColourCode, Brilemex? brilemex)
        {
            // The camera name keeps the extension: a path ending in cam1.mp4 gives cam1.mp4.
            string cameraName = System.IO.Path.GetFileName(filePath);
            // The AnimationSet runs on the project rate, while the video asset keeps the timebase
            // of the file passed in.
            AnimationSet video =
                new AnimationSet(FrameRate)
                {
                    Video = new VideoAnimationAsset(filePath, preferredColourCode, width, height, timebase)
                };
            // The take is appended to Takes but not selected, and the brilemex may be null.
            PlayableTake take = new PlayableTake(brilemex, cameraName, video);
            Takes.Add(take);
            return take;
        }

        public void AddClips(IReadOnlyList<RuntimeClip> values)
        {
            // Replaces the whole selection; an empty list just clears it and reopens the panel,
            // and repeated clips are kept once, so [a, a, b] leaves [a, b].
            ClearSelectedClips();
            foreach (RuntimeClip result in values)
            {
                AddSelectedClip(result);
            }

            IsContextPanelCollapsed = false;
        }
        public void AddClip(RuntimeClip selection)
        {
            // Replaces the selection with this one clip, unlike AddSelectedClip, which adds to it.
            ClearSelectedClips();
            AddSelectedClip(selection);
            IsContextPanelCollapsed = false;
        }
        /// <summary>
        /// Adds to the clip selection while clearing take, recording and brilemex selection.
        /// Those are cleared even when the clip is already selected. In that case the method
        /// returns before the panel is reopened.
        /// </summary>
        public void AddSelectedClip(RuntimeClip selection)
        {
            SelectedTake = null;
            IsRecordingSelected = false;
            SelectedBrilemex = null;
            // This check keeps the selection free of duplicates.
            if (_selectedClips.Contains(selection)) return;
            _selectedClips.Add(selection);
            IsContextPanelCollapsed = false;
        }
        /// <summary>
        /// Drops takes that were removed by setting their entry to null.
        /// </summary>
        public void ClearNulls()
        {
            // Walks backwards so RemoveAt never shifts an entry not yet visited; for [t0, null,
            // null] it removes index 2 and then index 1.
            for (int i = Takes.Count - 1; i >= 0; i--)
                if (Takes[i] == null) Takes.RemoveAt(i);
        }

        /// <summary>
        /// Changes only the clip list; other selections and the panel state stay as they are.
        /// </summary>
        public void RemoveSelectedClip(RuntimeClip selection) => _selectedClips.Remove(selection);
        public void ClearSelectedClips()
        {
            _selectedClips.Clear();
        }

        /// <summary>
        /// Rebuilds a project in dependency order: brilemexs first, then takes, then clips, then
        /// the timeline. Each later step looks up objects that an earlier step put into the
        /// registry. A lookup of an id that is absent throws, including a duplicate id during
        /// ToDictionary.
        /// </summary>
        public static BrilemexProject Load(SerializedProject project,
            Func<BrilemexModelType, string?, bool, Brilemex?> getBrilemex)
        {
            // Owners is a plain Dictionary, so the indexer assignment below lets a repeated
            // brilemex id replace the earlier object rather than throw.
            TrackRegistry context = new TrackRegistry
            {
                Timing = new Timebase(project.FrameRate.Rate),
                Owners = new Dictionary<int, Brilemex>()
            };
            
            foreach (Serialization.Brilemex serializedBrilemex in project.Brilemexs)
            {
                context.Owners[serializedBrilemex.Id] = Brilemex.FromSerialization(serializedBrilemex, getBrilemex);
            }

            // Takes are built while Owners is filled but Handles is not yet set, so a take can
            // find its brilemex but not another take.
            List<(Serialization.Take, PlayableTake)> takes = project.Takes.Select(take => (take, PlayableTake.FromData(take, context))).ToList();

            foreach ((Serialization.Take take1, PlayableTake result) in takes)
            {
                // Calibration is resolved in a second pass over the built takes: a take pointing
                // at id 2 gets the take stored with id 2, and one with no reference points at
                // itself.
                result.CalibrationReference = take1.CalibrationTakeReferenceId is { } calibrationTakeId
                    ? takes.First(t => t.Item1.Id == calibrationTakeId).Item2
                    : result;
            }
            
            // Handles is published only after calibration links are set, and the clips built next
            // look their takes up in it.
            context.Handles = takes.ToDictionary(t => t.Item1.Id, t => t.Item2);

            // Clips from every track go into one dictionary, so clip ids must be unique across all
            // tracks, not just within one.
            context.Entries = project.Timeline.Tracks.SelectMany(t => t.Clips)
                .ToDictionary(c => c.Id, c => RuntimeClip.FromClip(c, context));

            foreach (Serialization.Clip clip in project.Timeline.Tracks.SelectMany(t => t.Clips))
            {
                // Groups are linked only after all clips exist, because a group can name a clip on
                // a later track; a clip with GroupIds [3, 9] gets entries 3 and 9.
                context.Entries[clip.Id].NeighborClips.Clear();
                context.Entries[clip.Id].NeighborClips.AddRange(clip.GroupIds.Select(id => context.Entries[id]));
            }

            // FrameRate has no setter, so the nested initializer sets Rate on the existing
            // Timebase; this constructor attached no Changed handler, so in and out points are not
            // rescaled.
            BrilemexProject projectObject = new BrilemexProject(
                TimelineController.FromSerialized(project.Timeline, context),
                project.DirectionalLight != null ? DirectionalLightSnapshot.FromSerializable(project.DirectionalLight) : null)
            {
                FrameRate = { Rate = context.Timing.Rate },
                LastSavedByApplicationName = project.LastSavedByApplicationName,
                LastSavedTimestamp = project.LastSavedTimestamp,
                NextAvailableTakeNumber = project.NextAvailableTakeNumber,
                NextPrimeColor = project.NextPrimeColor
            };
            // Textures are restored in stored order, each converted by
            // TextureMeshSource.FromSerialized.
            projectObject.SkyboxTextures.AddRange(project.SkyboxTextures.Select(TextureMeshSource.FromSerialized));
            projectObject.TwoDimensionalTextures.AddRange(project.TwoDimensionalTexture.Select(TextureMeshSource.FromSerialized));

            // Takes and brilemexs are added in dictionary enumeration order, which is not
            // guaranteed to match the stored order.
            foreach (PlayableTake result in context.Handles.Values)
                projectObject.Takes.Add(result);

            foreach (Brilemex value in context.Owners.Values)
                projectObject.Brilemexs.Add(value);

            return projectObject;
        }
        #endregion
        /// <summary>
        /// Disposes owned brilemexs, takes and the timeline, and empties the lists. Textures and
        /// selection state are left as they are.
        /// </summary>
        public void Dispose()
        {
            // Brilemexs are disposed first, then takes, then the timeline, and each list is
            // emptied after its entries are disposed.
            foreach (Brilemex brilemex in Brilemexs) brilemex.Dispose();
            Brilemexs.Clear();
            foreach (PlayableTake take in Takes) take.Dispose();
            Takes.Clear();
            Timeline.Dispose();
        }

        /// <summary>
        /// Ids are assigned before serializing, so cross-references between takes, clips and
        /// brilemexs resolve. Calling this also updates LastSavedByApplicationName and
        /// LastSavedTimestamp on the live project.
        /// </summary>
        public SerializedProject ToSerialized()
        {
            // Takes are indexed from last to first, then every clip track by track, then the
            // brilemexs, all before any serialization call reads the ids.
            IdIndexer context = new IdIndexer();
            for (int i = Takes.Count - 1; i >= 0; i--)
                context.IndexTake(Takes[i]);
            foreach (TimelineTrack track in Timeline.Tracks)
            {
                foreach (RuntimeClip clip in track.Clips)
                {
                    context.IndexClip(clip);
                }
            }

            foreach (Brilemex brilemex in this.Brilemexs)
            {
                context.IndexBrilemex(brilemex);
            }

            // The build GUID is added in parentheses only when it is not blank; a blank one leaves
            // a double space after the version.
            string extraIdentifier = String.IsNullOrWhiteSpace(Application.buildGUID) ? "" : $"({Application.buildGUID})";
            LastSavedByApplicationName =
                $"Brilenia - Brilemex {Application.version} {extraIdentifier} - {Application.platform} {Application.systemLanguage}";
            // The round-trip "O" format of a UTC DateTimeOffset ends in +00:00.
            LastSavedTimestamp = DateTimeOffset.UtcNow.ToString("O");

            // Brilemexs are written from the indexer's pairs with their assigned index, while
            // takes are written in list order and look their ids up in the same indexer.
            return new SerializedProject
            {
                FrameRate = new FrameRate { Rate = FrameRate.Rate },
                LastSavedByApplicationName = LastSavedByApplicationName,
                LastSavedTimestamp = LastSavedTimestamp,
                NextAvailableTakeNumber = NextAvailableTakeNumber,
                Brilemexs = context.BrilemexIndices.Select(p => p.Key.ToSerialized(p.Value)).ToList(),
                Takes = Takes.Select(take => take.ToData(context)).ToList(),
                Timeline = Timeline.ToSerialized(context),
                SkyboxTextures = SkyboxTextures.Select(t => t.ToSerialized()).ToList(),
                TwoDimensionalTexture = TwoDimensionalTextures.Select(t => t.ToSerialized()).ToList(),
                DirectionalLight = DirectionalLight?.ToSerializable(),
                NextPrimeColor = NextPrimeColor
            };
        }

        /// <summary>
        /// Stored In and Out are read as frame counts at the passed rate, converted to seconds,
        /// then rounded by FrameRate; at a passed rate of 30, an in-point of 30 frames becomes 1
        /// second before rounding.
        /// </summary>
        private void OnFrameRateChanged(decimal rate)
        {
            Timebase timeScale = new Timebase(rate);
            // An unset in or out point is left unset.
            if (Timeline.In is { } newCutIn)
                Timeline.SetInPoint(
                    FrameRate.RoundToFrames(timeScale.FramesToSeconds(newCutIn)));
            if (Timeline.Out is { } newCutOut)
                Timeline.SetOutPoint(
                    FrameRate.RoundToFrames(timeScale.FramesToSeconds(newCutOut)));
        }

        /// <summary>
        /// None is never assigned in this class; the default is Takes, and the take setter switches
        /// Timeline to Takes.
        /// </summary>
        public enum Mode
        {
            None,
            Timeline,
            Takes
        }

        /// <summary>
        /// Only the Focus property uses this, starting at Fixed.
        /// </summary>
        public enum FocusMode
        {
            Auto,
            Continuous,
            Fixed,
        }
    }
}
