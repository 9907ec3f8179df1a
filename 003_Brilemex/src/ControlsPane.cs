/*
 * Holds references to the UI controls of one pane, assigned in the Unity inspector, and hands them
 * out through read-only properties so other code can attach listeners, read values or set the
 * label. It has no logic of its own: it registers no listeners and changes no control, so all
 * behaviour of these controls comes from code that reads the properties. The pane covers
 * thirty-two buttons, one TMP text label, one toggle, one slider and one RangeMarkers reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brilemex
{
    /// <summary>
    /// As a MonoBehaviour it gets its references only from a scene or prefab; an instance added at
    /// runtime with AddComponent starts with every field unassigned.
    /// </summary>
    public sealed class ControlsPane : MonoBehaviour
    {
        /// <summary>
        /// Unity serializes these private fields by name, so renaming one drops the reference
        /// already assigned in scenes and prefabs unless the old name is kept with
        /// FormerlySerializedAs; changing a field's type has the same effect. Declaration order is
        /// the order the inspector lists them, so the label, RangeMarkers, toggle and slider show
        /// up between buttons.
        /// </summary>
        [SerializeField] private Button controlButton01;
        [SerializeField] private Button controlButton02;
        [SerializeField] private Button controlButton03;
        [SerializeField] private Button controlButton04;
        [SerializeField] private Button controlButton05;
        [SerializeField] private Button controlButton06;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private Button controlButton07;
        [SerializeField] private Button controlButton08;
        [SerializeField] private Button controlButton09;
        /// <summary>
        /// The pane only stores this reference and never calls into it.
        /// </summary>
        [SerializeField] private RangeMarkers settings;
        [SerializeField] private Toggle controlToggle;
        [SerializeField] private Button controlButton10;
        [SerializeField] private Button controlButton11;
        [SerializeField] private Button controlButton12;
        [SerializeField] private Button controlButton13;
        [SerializeField] private Button controlButton14;
        [SerializeField] private Button controlButton15;
        [SerializeField] private Button controlButton16;
        [SerializeField] private Button controlButton17;
        [SerializeField] private Button controlButton18;
        [SerializeField] private Button controlButton19;
        [SerializeField] private Button controlButton20;
        [SerializeField] private Button controlButton21;
        [SerializeField] private Button controlButton22;
        [SerializeField] private Button controlButton23;
        [SerializeField] private Button controlButton24;
        [SerializeField] private Button controlButton25;
        [SerializeField] private Button controlButton26;
        [SerializeField] private Button controlButton27;
        [SerializeField] private Button controlButton28;
        [SerializeField] private Button controlButton29;
        [SerializeField] private Button controlButton30;
        [SerializeField] private Slider controlSlider;
        [SerializeField] private Button controlButton31;
        [SerializeField] private Button controlButton32;

        /// <summary>
        /// Each property returns its field exactly as assigned. An empty slot gives null, and a
        /// destroyed control compares equal to null through Unity's overloaded == while the ?. and
        /// ?? operators do not treat it as null, so test with == null before using a control.
        /// </summary>
        public Button ControlButton01
        {
            get => controlButton01;
            // The private setter means only this class can replace a reference; outside code can
            // use the control but cannot swap it.
            private set => controlButton01 = value;
        }

        public Button ControlButton02
        {
            get => controlButton02;
            private set => controlButton02 = value;
        }

        public Button ControlButton03
        {
            get => controlButton03;
            private set => controlButton03 = value;
        }

        public Button ControlButton04
        {
            get => controlButton04;
            private set => controlButton04 = value;
        }

        public Button ControlButton05
        {
            get => controlButton05;
            private set => controlButton05 = value;
        }

        public Button ControlButton06
        {
            get => controlButton06;
            private set => controlButton06 = value;
        }

        public TMP_Text LabelText
        {
            get => labelText;
            private set => labelText = value;
        }

        public Button ControlButton07
        {
            get => controlButton07;
            private set => controlButton07 = value;
        }

        public Button ControlButton08
        {
            get => controlButton08;
            private set => controlButton08 = value;
        }

        public Button ControlButton09
        {
            get => controlButton09;
            private set => controlButton09 = value;
        }

        /// <summary>
        /// The property is named Settings but returns the RangeMarkers reference held in the
        /// settings field, the same object.
        /// </summary>
        public RangeMarkers Settings
        {
            get => settings;
            private set => settings = value;
        }

        /// <summary>
        /// The toggle keeps its own isOn state and the slider its own value; the pane keeps no
        /// copy, so reading through these properties gives the live state.
        /// </summary>
        public Toggle ControlToggle
        {
            get => controlToggle;
            private set => controlToggle = value;
        }

        public Button ControlButton10
        {
            get => controlButton10;
            private set => controlButton10 = value;
        }

        public Button ControlButton11
        {
            get => controlButton11;
            private set => controlButton11 = value;
        }

        public Button ControlButton12
        {
            get => controlButton12;
            private set => controlButton12 = value;
        }

        public Button ControlButton13
        {
            get => controlButton13;
            private set => controlButton13 = value;
        }

        public Button ControlButton14
        {
            get => controlButton14;
            private set => controlButton14 = value;
        }

        public Button ControlButton15
        {
            get => controlButton15;
            private set => controlButton15 = value;
        }

        public Button ControlButton16
        {
            get => controlButton16;
            private set => controlButton16 = value;
        }

        public Button ControlButton17
        {
            get => controlButton17;
            private set => controlButton17 = value;
        }

        public Button ControlButton18
        {
            get => controlButton18;
            private set => controlButton18 = value;
        }

        public Button ControlButton19
        {
            get => controlButton19;
            private set => controlButton19 = value;
        }

        public Button ControlButton20
        {
            get => controlButton20;
            private set => controlButton20 = value;
        }

        public Button ControlButton21
        {
            get => controlButton21;
            private set => controlButton21 = value;
        }

        public Button ControlButton22
        {
            get => controlButton22;
            private set => controlButton22 = value;
        }

        public Button ControlButton23
        {
            get => controlButton23;
            private set => controlButton23 = value;
        }

        public Button ControlButton24
        {
            get => controlButton24;
            private set => controlButton24 = value;
        }

        public Button ControlButton25
        {
            get => controlButton25;
            private set => controlButton25 = value;
        }

        public Button ControlButton26
        {
            get => controlButton26;
            private set => controlButton26 = value;
        }

        public Button ControlButton27
        {
            get => controlButton27;
            private set => controlButton27 = value;
        }

        public Button ControlButton28
        {
            get => controlButton28;
            private set => controlButton28 = value;
        }

        public Button ControlButton29
        {
            get => controlButton29;
            private set => controlButton29 = value;
        }

        public Button ControlButton30
        {
            get => controlButton30;
            private set => controlButton30 = value;
        }

        /// <summary>
        /// The slider's range and step come from its own inspector values; nothing here limits
        /// them.
        /// </summary>
        public Slider ControlSlider
        {
            get => controlSlider;
            private set => controlSlider = value;
        }

        public Button ControlButton31
        {
            get => controlButton31;
            private set => controlButton31 = value;
        }

        /// <summary>
        /// Adding a control means adding both a serialized field and a property, then assigning the
        /// new field in every scene or prefab that uses this pane.
        /// </summary>
        public Button ControlButton32
        {
            get => controlButton32;
            private set => controlButton32 = value;
        }
    }
}
