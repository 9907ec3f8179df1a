/*
 * Represents one selectable bone row in a pose-correction list: it holds a humanoid bone, its
 * label and its toggle, and raises Selected with itself when the toggle is switched on.
 * ApplyBoneOffset indents the label by the bone's depth along its body chain and switches on
 * marker images for a few key bones. GetMirroredBone gives the bone on the opposite side of the
 * body. The toggle listener is attached in OnEnable and detached in OnDisable, so Selected fires
 * only while the component is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class PoseCorrectionSelectedBone : MonoBehaviour
    {
        /// <summary>
        /// Horizontal indent per hierarchy level. ApplyBoneOffset multiplies it by the level number
        /// and adds the result to the label's left offset.
        /// </summary>
        public float BoneSpacing;

        /// <summary>
        /// ApplyBoneOffset only ever switches the four marker images on. The mirrored image goes on
        /// for Neck, mirrored-parent for either shoulder, auto-mirrored for Hips and
        /// auto-mirrored-parent for either upper leg.
        /// </summary>
        [SerializeField]
        private Image m_MirroredOptionImage;

        [SerializeField]
        private Image m_MirroredParentOptionImage;

        [SerializeField]
        private Image m_AutoMirroredOptionImage;

        [SerializeField]
        private Image m_AutoMirroredParentOptionImage;

        /// <summary>
        /// Not serialized, so this initializer creates it rather than Unity restoring it. Listeners
        /// receive the row whose toggle was turned on.
        /// </summary>
        [System.NonSerialized]
        public UnityEvent<PoseCorrectionSelectedBone> Selected = new UnityEvent<PoseCorrectionSelectedBone>();

        [SerializeField]
        private TMP_Text m_Text;
        public TMP_Text BoneLabel
        {
            get => m_Text;
            set => m_Text = value;
        }

        [SerializeField]
        private Toggle m_Toggle;
        public Toggle BoneToggle
        {
            get => m_Toggle;
            set => m_Toggle = value;
        }

        /// <summary>
        /// Not serialized. It holds the enum's first member, Hips, until a caller sets Bone.
        /// </summary>
        private HumanBodyBones m_Bone;
        public HumanBodyBones Bone
        {
            get => m_Bone;
            set => m_Bone = value;
        }

        /// <summary>
        /// Returns the bone on the other side of the body by swapping every Left and Right pair.
        /// Centre-line bones (Hips, Spine, Chest, UpperChest, Neck, Head, Jaw) have no counterpart
        /// and return LastBone. LastBone maps to itself, so it serves as the no-mirror result.
        /// </summary>
        public HumanBodyBones GetMirroredBone()
        {
            // Every named bone is listed, so only a value outside the enum's named members reaches
            // the throw, such as an integer cast to HumanBodyBones.
            return Bone switch
            {
                HumanBodyBones.LeftEye => HumanBodyBones.RightEye,
                HumanBodyBones.RightEye => HumanBodyBones.LeftEye,
                HumanBodyBones.Hips => HumanBodyBones.LastBone,
                HumanBodyBones.LeftUpperLeg => HumanBodyBones.RightUpperLeg,
                HumanBodyBones.RightUpperLeg => HumanBodyBones.LeftUpperLeg,
                HumanBodyBones.LeftLowerLeg => HumanBodyBones.RightLowerLeg,
                HumanBodyBones.RightLowerLeg => HumanBodyBones.LeftLowerLeg,
                HumanBodyBones.LeftFoot => HumanBodyBones.RightFoot,
                HumanBodyBones.RightFoot => HumanBodyBones.LeftFoot,
                HumanBodyBones.Jaw => HumanBodyBones.LastBone,
                HumanBodyBones.LeftToes => HumanBodyBones.RightToes,
                HumanBodyBones.RightToes => HumanBodyBones.LeftToes,
                HumanBodyBones.Spine => HumanBodyBones.LastBone,
                HumanBodyBones.Chest => HumanBodyBones.LastBone,
                HumanBodyBones.UpperChest => HumanBodyBones.LastBone,
                HumanBodyBones.Neck => HumanBodyBones.LastBone,
                HumanBodyBones.Head => HumanBodyBones.LastBone,
                HumanBodyBones.LeftShoulder => HumanBodyBones.RightShoulder,
                HumanBodyBones.RightShoulder => HumanBodyBones.LeftShoulder,
                HumanBodyBones.LeftUpperArm => HumanBodyBones.RightUpperArm,
                HumanBodyBones.RightUpperArm => HumanBodyBones.LeftUpperArm,
                HumanBodyBones.LeftLowerArm => HumanBodyBones.RightLowerArm,
                HumanBodyBones.RightLowerArm => HumanBodyBones.LeftLowerArm,
                HumanBodyBones.LeftHand => HumanBodyBones.RightHand,
                HumanBodyBones.RightHand => HumanBodyBones.LeftHand,
                HumanBodyBones.LeftThumbProximal => HumanBodyBones.RightThumbProximal,
                HumanBodyBones.LeftThumbIntermediate => HumanBodyBones.RightThumbIntermediate,
                HumanBodyBones.LeftThumbDistal => HumanBodyBones.RightThumbDistal,
                HumanBodyBones.LeftIndexProximal => HumanBodyBones.RightIndexProximal,
                HumanBodyBones.LeftIndexIntermediate => HumanBodyBones.RightIndexIntermediate,
                HumanBodyBones.LeftIndexDistal => HumanBodyBones.RightIndexDistal,
                HumanBodyBones.LeftMiddleProximal => HumanBodyBones.RightMiddleProximal,
                HumanBodyBones.LeftMiddleIntermediate => HumanBodyBones.RightMiddleIntermediate,
                HumanBodyBones.LeftMiddleDistal => HumanBodyBones.RightMiddleDistal,
                HumanBodyBones.LeftRingProximal => HumanBodyBones.RightRingProximal,
                HumanBodyBones.LeftRingIntermediate => HumanBodyBones.RightRingIntermediate,
                HumanBodyBones.LeftRingDistal => HumanBodyBones.RightRingDistal,
                HumanBodyBones.LeftLittleProximal => HumanBodyBones.RightLittleProximal,
                HumanBodyBones.LeftLittleIntermediate => HumanBodyBones.RightLittleIntermediate,
                HumanBodyBones.LeftLittleDistal => HumanBodyBones.RightLittleDistal,
                HumanBodyBones.RightThumbProximal => HumanBodyBones.LeftThumbProximal,
                HumanBodyBones.RightThumbIntermediate => HumanBodyBones.LeftThumbIntermediate,
                HumanBodyBones.RightThumbDistal => HumanBodyBones.LeftThumbDistal,
                HumanBodyBones.RightIndexProximal => HumanBodyBones.LeftIndexProximal,
                HumanBodyBones.RightIndexIntermediate => HumanBodyBones.LeftIndexIntermediate,
                HumanBodyBones.RightIndexDistal => HumanBodyBones.LeftIndexDistal,
                HumanBodyBones.RightMiddleProximal => HumanBodyBones.LeftMiddleProximal,
                HumanBodyBones.RightMiddleIntermediate => HumanBodyBones.LeftMiddleIntermediate,
                HumanBodyBones.RightMiddleDistal => HumanBodyBones.LeftMiddleDistal,
                HumanBodyBones.RightRingProximal => HumanBodyBones.LeftRingProximal,
                HumanBodyBones.RightRingIntermediate => HumanBodyBones.LeftRingIntermediate,
                HumanBodyBones.RightRingDistal => HumanBodyBones.LeftRingDistal,
                HumanBodyBones.RightLittleProximal => HumanBodyBones.LeftLittleProximal,
                HumanBodyBones.RightLittleIntermediate => HumanBodyBones.LeftLittleIntermediate,
                HumanBodyBones.RightLittleDistal => HumanBodyBones.LeftLittleDistal,
                HumanBodyBones.LastBone => HumanBodyBones.LastBone,
                _ => throw new System.ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Indents the label by the depth of value and shows the marker image tied to certain
        /// bones. Depth follows the body chains: Hips 0, legs 1 to 4 down to the toes, Spine 1,
        /// Chest 2, UpperChest 3, Neck 4, and Head, eyes and jaw 5. Shoulders are 4, upper arm 5,
        /// lower arm 6, hand 7, and finger segments 8, 9 and 10 from proximal to distal, the same
        /// on both sides.
        /// </summary>
        public void ApplyBoneOffset(HumanBodyBones value)
        {
            // Stays 0 for Hips and LastBone, so those leave the label in place apart from the Hips
            // marker shift below.
            var gap = 0;
            switch (value)
            {
                // Hips is the only case that turns on the auto-mirrored image, which in turn
                // triggers the extra 25-unit shift further down.
                case HumanBodyBones.Hips:
                    m_AutoMirroredOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.LeftUpperLeg:
                    gap = 1;
                    m_AutoMirroredParentOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.LeftLowerLeg:
                    gap = 2;
                    break;
                case HumanBodyBones.LeftFoot:
                    gap = 3;
                    break;
                case HumanBodyBones.LeftToes:
                    gap = 4;
                    break;
                case HumanBodyBones.RightUpperLeg:
                    gap = 1;
                    m_AutoMirroredParentOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.RightLowerLeg:
                    gap = 2;
                    break;
                case HumanBodyBones.RightFoot:
                    gap = 3;
                    break;
                case HumanBodyBones.RightToes:
                    gap = 4;
                    break;
                case HumanBodyBones.Spine:
                    gap = 1;
                    break;
                case HumanBodyBones.Chest:
                    gap = 2;
                    break;
                case HumanBodyBones.UpperChest:
                    gap = 3;
                    break;
                case HumanBodyBones.Neck:
                    gap = 4;
                    m_MirroredOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.Head:
                case HumanBodyBones.LeftEye:
                case HumanBodyBones.RightEye:
                case HumanBodyBones.Jaw:
                    gap = 5;
                    break;
                case HumanBodyBones.LeftShoulder:
                    gap = 4;
                    m_MirroredParentOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.LeftUpperArm:
                    gap = 5;
                    break;
                case HumanBodyBones.LeftLowerArm:
                    gap = 6;
                    break;
                case HumanBodyBones.LeftHand:
                    gap = 7;
                    break;
                case HumanBodyBones.LeftThumbProximal:
                case HumanBodyBones.LeftIndexProximal:
                case HumanBodyBones.LeftMiddleProximal:
                case HumanBodyBones.LeftRingProximal:
                case HumanBodyBones.LeftLittleProximal:
                    gap = 8;
                    break;
                case HumanBodyBones.LeftThumbIntermediate:
                case HumanBodyBones.LeftIndexIntermediate:
                case HumanBodyBones.LeftMiddleIntermediate:
                case HumanBodyBones.LeftRingIntermediate:
                case HumanBodyBones.LeftLittleIntermediate:
                    gap = 9;
                    break;
                case HumanBodyBones.LeftThumbDistal:
                case HumanBodyBones.LeftIndexDistal:
                case HumanBodyBones.LeftMiddleDistal:
                case HumanBodyBones.LeftRingDistal:
                case HumanBodyBones.LeftLittleDistal:
                    gap = 10;
                    break;

                case HumanBodyBones.RightShoulder:
                    gap = 4;
                    m_MirroredParentOptionImage.gameObject.SetActive(true);
                    break;
                case HumanBodyBones.RightUpperArm:
                    gap = 5;
                    break;
                case HumanBodyBones.RightLowerArm:
                    gap = 6;
                    break;
                case HumanBodyBones.RightHand:
                    gap = 7;
                    break;
                case HumanBodyBones.RightThumbProximal:
                case HumanBodyBones.RightIndexProximal:
                case HumanBodyBones.RightMiddleProximal:
                case HumanBodyBones.RightRingProximal:
                case HumanBodyBones.RightLittleProximal:
                    gap = 8;
                    break;
                case HumanBodyBones.RightThumbIntermediate:
                case HumanBodyBones.RightIndexIntermediate:
                case HumanBodyBones.RightMiddleIntermediate:
                case HumanBodyBones.RightRingIntermediate:
                case HumanBodyBones.RightLittleIntermediate:
                    gap = 9;
                    break;
                case HumanBodyBones.RightThumbDistal:
                case HumanBodyBones.RightIndexDistal:
                case HumanBodyBones.RightMiddleDistal:
                case HumanBodyBones.RightRingDistal:
                case HumanBodyBones.RightLittleDistal:
                    gap = 10;
                    break;
                // LastBone is accepted and indents nothing, in line with its use as the no-mirror
                // value from GetMirroredBone.
                case HumanBodyBones.LastBone:
                    break;
                // Only values outside the named members reach here. The label is left untouched
                // because the throw comes before offsetMin is written.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(value), value, null);
            }

            // The shift is added to the current offsetMin, not to a stored base, so each call
            // moves the label further. For example, BoneSpacing 20 with LeftLowerLeg (gap 2) adds
            // 40, and a second identical call adds another 40.
            var vector = m_Text.rectTransform.offsetMin;
            vector = new Vector2(vector.x + BoneSpacing * gap, vector.y);
            // Checks the image's own active flag, so the 25-unit shift applies whenever that image
            // is on, whether this call or an earlier one switched it on. With Hips the result is x
            // + 0 + 25.
            if(m_AutoMirroredOptionImage.gameObject.activeSelf)
            {
                vector.x += 25;
            }
            m_Text.rectTransform.offsetMin = vector;
        }

        /// <summary>
        /// Pairs with OnEnable so the listener is attached once per enable and is not left on a
        /// disabled row.
        /// </summary>
        private void OnDisable()
        {
            m_Toggle.onValueChanged.RemoveListener(OnTogglesValueChanged);
        }

        /// <summary>
        /// Attaches to whichever toggle is assigned at this moment, so m_Toggle or BoneToggle must
        /// be set before the component is enabled.
        /// </summary>
        private void OnEnable()
        {
            m_Toggle.onValueChanged.AddListener(OnTogglesValueChanged);
        }

        /// <summary>
        /// Only the switch to on raises Selected. Turning the toggle off raises nothing, so
        /// listeners learn only about the newly selected row.
        /// </summary>
        private void OnTogglesValueChanged(bool isOn)
        {
            if (isOn) Selected.Invoke(this);
        }
    }
}
