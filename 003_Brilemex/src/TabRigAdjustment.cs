/*
 * Drives the rig adjustment tab. Three position sliders edit the selected bone's pose offset, or a
 * rotation offset when the floor is selected. A height slider and two sliders cloned from its row
 * move the floor. Awake finds the CurrentProject and creates the two cloned sliders before Start
 * subscribes every slider to begin, change and end handlers on the project's Toolbar. OnEnable and
 * OnDisable switch the Toolbar on and off, and create and dispose two Reaction objects: one
 * reseeks the timeline, the other runs UpdateSlidersToProject to refresh slider values and
 * interactability from the Toolbar.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Brilemex
{
    public sealed class TabRigAdjustment : Tab
    {
        [SerializeField] FeetLineRendererVisualization feetLineRendererVisualization;
        [SerializeField] Button placeButton;
        [SerializeField] Button rotatingToggleButton;
        [SerializeField] Toggle addKeyframeToggle;

        [SerializeField] private CustomSlider2 positionXSlider;
        [SerializeField] private CustomSlider2 positionYSlider;
        [SerializeField] private CustomSlider2 positionZSlider;
        [SerializeField] private CustomSlider2 rotXSlider;
        
        private CustomSlider2 rotYSlider; // left right
        private CustomSlider2 rotZSlider; // forward back
        /// <summary>
        /// Holds only the three position sliders, indexed 0 to 2 as X, Y, Z for Start's loop; the
        /// floor sliders are wired one by one.
        /// </summary>
        private CustomSlider2[] sliders;

        CurrentProject currentProject;

        /// <summary>
        /// Both are created in OnEnable and disposed and nulled in OnDisable, so each enable gets
        /// fresh instances.
        /// </summary>
        private Reaction eventHandtargetRotationChanged;
        private Reaction eventHandtargetPositionChanged;


        void Awake()
        {
            // Inactive objects are included in the search, so a CurrentProject on a disabled
            // object is still found.
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            
            sliders = new[] { positionXSlider, positionYSlider, positionZSlider };
            
            // With the height row at sibling index 3, Left/Right goes to 4 and then Forward/Back
            // to 5. Inserting after the row leaves the row's own index unchanged, so the offsets
            // stay valid.
            rotYSlider = CreateNewSlider("Left/Right", 1);
            rotZSlider = CreateNewSlider("Forward/Back", 2);
        }

        /// <summary>
        /// Clones the whole row containing rotXSlider, relabels it and returns the slider inside
        /// the clone.
        /// </summary>
        CustomSlider2 CreateNewSlider(string text, int siblingOffset)
        {
            // Climb from the row of the height slider up to the container that also holds the position sliders,
            // so the clone keeps the necessary parents
            var slider1Transform = rotXSlider.transform;
            // Stops at the first ancestor whose parent also contains positionXSlider, or at the
            // root if there is none. IsChildOf also counts the transform itself.
            while (slider1Transform.parent != null && !positionXSlider.transform.IsChildOf(slider1Transform.parent))
            {
                slider1Transform = slider1Transform.parent;
            }
            var newSliderTransform = Instantiate(slider1Transform.gameObject, slider1Transform.parent).transform;
            newSliderTransform.name = $"{text} row";
            newSliderTransform.SetSiblingIndex(slider1Transform.GetSiblingIndex() + siblingOffset);

            // Without a layout group on the parent, the cloned row has to be positioned manually
            if (slider1Transform.parent != null && slider1Transform.parent.GetComponent<LayoutGroup>() == null)
            {
                // Shifts the clone down one row height per offset step: a 40-unit row with offset
                // 2 lands 80 units below the original.
                if (slider1Transform is RectTransform originalRect && newSliderTransform as RectTransform is {} newRect) newRect.anchoredPosition = originalRect.anchoredPosition - new Vector2(0, originalRect.rect.height * siblingOffset);
            }
            
            foreach (var textComponent in newSliderTransform.GetComponentsInChildren<TMP_Text>(true))
            {
                // Only a label that reads Up/Down after trimming is replaced; other texts in the
                // row keep their content.
                if (textComponent.text.Trim() == "Up/Down") textComponent.text = text;
            }
            var newSlider = newSliderTransform.GetComponentInChildren<CustomSlider2>(true);
            // The clone copies the original's settings, so whole-number stepping is switched off
            // and the value is reset to 0 without raising ValueChanged.
            newSlider.wholeNumbers = false;
            newSlider.SetValueWithoutNotify(0);
            return newSlider;
        }


        void Start()
        {
            // A drag on any position slider copies the pose on begin, applies all three values on
            // every change and records the edit on end.
            foreach (var axisIdx in Enumerable.Range(0, 3))
            {
                sliders[axisIdx].DraggingBegan += currentProject.Toolbar.CopyPose;
                sliders[axisIdx].ValueChanged += MoveHandTarget;
                sliders[axisIdx].DraggingEnded += currentProject.Toolbar.RecordPoseEdit;
            }

            // The floor sliders share the capture and apply handlers and differ only in the
            // setter: height here, X for Left/Right and Z for Forward/Back.
            rotXSlider.DraggingBegan += currentProject.Toolbar.CaptureFloorPosition;
            rotXSlider.ValueChanged += currentProject.Toolbar.SetFloorHeight;
            rotXSlider.DraggingEnded += currentProject.Toolbar.ApplyFloorMove;

            rotYSlider.DraggingBegan += currentProject.Toolbar.CaptureFloorPosition;
            rotYSlider.ValueChanged += currentProject.Toolbar.SetFloorX;
            rotYSlider.DraggingEnded += currentProject.Toolbar.ApplyFloorMove;
            
            rotZSlider.DraggingBegan += currentProject.Toolbar.CaptureFloorPosition;
            rotZSlider.ValueChanged += currentProject.Toolbar.SetFloorZ;
            rotZSlider.DraggingEnded += currentProject.Toolbar.ApplyFloorMove;

            placeButton.onClick.AddListener(currentProject.Toolbar.RecordPoseChange);
            rotatingToggleButton.onClick.AddListener(currentProject.Toolbar.RecordFullPose);
            addKeyframeToggle.onValueChanged.AddListener(ToggleAddKeyframes);
        }

        /// <summary>
        /// Runs after Awake, so currentProject is already set; the Toolbar is enabled only while
        /// this tab is.
        /// </summary>
        void OnEnable()
        {
            currentProject.Toolbar.Enabled = true;
            eventHandtargetPositionChanged = new Reaction(RefreshTimeline);
            // UpdateSlidersToProject is wrapped as a Func<Action>; the Action it returns is
            // UpdateVisualizerPositions.
            eventHandtargetRotationChanged = new Reaction(new Func<Action>(UpdateSlidersToProject));
        }

        void OnDisable()
        {
            currentProject.Toolbar.Enabled = false;

            // The null-conditional disposal keeps a second disable harmless.
            eventHandtargetRotationChanged?.Dispose();
            eventHandtargetRotationChanged = null;

            eventHandtargetPositionChanged?.Dispose();
            eventHandtargetPositionChanged = null;
        }

        /// <summary>
        /// The changed value is ignored. All three sliders are read, so every change sends the full
        /// vector to ApplyPosition.
        /// </summary>
        void MoveHandTarget(float _)
        {
            var pos = new Vector3(positionXSlider.value, positionYSlider.value, positionZSlider.value);
            currentProject.Toolbar.ApplyPosition(pos);
        }


        void ToggleAddKeyframes(bool v)
        {
            // Stores the toggle state in Toolbar.Mirror. UpdateSlidersToProject writes it back
            // without notify, so the two never trigger each other.
            currentProject.Toolbar.Mirror = v;
        }

        void RefreshTimeline()
        {
            currentProject.Timeline.SeekCurrentNoAdvance();
        }

        /// <summary>
        /// Uses SetValueWithoutNotify throughout, so showing project values does not fire the edit
        /// handlers wired in Start.
        /// </summary>
        Action UpdateSlidersToProject()
        {
            // The position sliders depend only on HasSelectedBone, not on the target and puppet
            // check below.
            positionXSlider.Interactable = currentProject.Toolbar.HasSelectedBone;
            positionYSlider.Interactable = currentProject.Toolbar.HasSelectedBone;
            positionZSlider.Interactable = currentProject.Toolbar.HasSelectedBone;

            // Floor controls are enabled only when the Toolbar, its Target and its Puppet are all
            // non-null. Otherwise they are disabled and their values are left unchanged.
            if (currentProject.Toolbar is { } toolbar && toolbar.Target is { } c && toolbar.Puppet is { } rig)
            {
                rotXSlider.Interactable = true;
                rotYSlider.Interactable = true;
                rotZSlider.Interactable = true;

                addKeyframeToggle.interactable = true;
                rotatingToggleButton.interactable = true;
                placeButton.interactable = true;
                addKeyframeToggle.SetIsOnWithoutNotify(currentProject.Toolbar.Mirror);
                

                // Height maps to offset Y, Left/Right to X and Forward/Back to Z, matching the
                // SetFloor setters wired in Start.
                rotXSlider.SetValueWithoutNotify(c.PositionOffset.y);
                rotYSlider.SetValueWithoutNotify(c.PositionOffset.x);
                rotZSlider.SetValueWithoutNotify(c.PositionOffset.z);
        
                feetLineRendererVisualization.ShowLines();

                feetLineRendererVisualization.UpdateFeetLines(rig);

                // When the floor is selected, the position sliders show the rotation offset.
                // Otherwise they show the selected bone's entry for this rig, indexed by the
                // bone's integer value. If neither applies, they keep their values.
                if (currentProject.Toolbar.FloorIsSelected)
                {
                    positionXSlider.SetValueWithoutNotify(c.RotationOffset.x);
                    positionYSlider.SetValueWithoutNotify(c.RotationOffset.y);
                    positionZSlider.SetValueWithoutNotify(c.RotationOffset.z);
                }
                else if (currentProject.Toolbar.SelectedBone is { } bone)
                {
                    positionXSlider.SetValueWithoutNotify(c.AvatarPoseOffsets[rig][(int)bone].X);
                    positionYSlider.SetValueWithoutNotify(c.AvatarPoseOffsets[rig][(int)bone].Y);
                    positionZSlider.SetValueWithoutNotify(c.AvatarPoseOffsets[rig][(int)bone].Z);
                }
            }
            else
            {
                rotXSlider.Interactable = false;
                rotYSlider.Interactable = false;
                rotZSlider.Interactable = false;

                rotatingToggleButton.interactable = false;
                placeButton.interactable = false;
                addKeyframeToggle.interactable = false;
            }


            // Returned from both branches as the Action handed back to the Reaction.
            return UpdateVisualizerPositions;
        }

        void UpdateVisualizerPositions()
        {
            // The Toolbar is null-checked here, so a missing Toolbar passes null as the puppet.
            feetLineRendererVisualization.UpdateFeetLines(currentProject.Toolbar?.Puppet);
        }
    }
}
