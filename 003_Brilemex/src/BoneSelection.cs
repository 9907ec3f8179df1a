/*
 * Lets the user pick one humanoid bone through a UI toggle and reports each change of that toggle
 * through SelectionChanged, passing both the component and the new on/off state. In Awake it puts
 * the bone's Unity display name into the hover tooltip. While enabled it listens to the toggle,
 * and it stops listening when disabled. GetMirrorBone pairs each left-side bone with its
 * right-side twin so a selection can be carried across to the other side, and uses LastBone to
 * mean that a bone has no twin.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
	/// <summary>
	/// One instance stands for one bone button; listeners tell several buttons apart by the
	/// BoneSelection passed with each event.
	/// </summary>
	public sealed class BoneSelection : MonoBehaviour
	{
		/// <summary>
		/// Grabbing a reference to whatever the tooltip is that is used on button hover:
		/// </summary>
		[SerializeField]  private OnHoverPrefabTooltip  _hoverTooltip;

		/// <summary>
		/// Enum of humanoid bone body part and their data:
		/// </summary>
		[SerializeField]  private HumanBodyBones        _bone;

		/// <summary>
		/// Toggle used to select this bone:
		/// </summary>
		[SerializeField]  private Toggle                _toggle;

		// ========================================================

		/// <summary>
		/// Bone setter/getter:
		/// </summary>
		public HumanBodyBones  Bone { get { return _bone; } set { _bone = value; } }

		/// <summary>
		/// Selected button setter/getter:
		/// </summary>
		public Toggle  Toggle  { get { return _toggle; }  set { _toggle = value; } }

		// ========================================================

		/// <summary>
		/// Grabbing a reference to what the mirrored version of each bone is, to be
		/// put into use when checks are made on if the selection for bone mirroring
		/// is on and we are currently editing a mirror-able animation clip:
		/// </summary>
		/// <returns>The mirrored bone, or LastBone if the bone has no mirror.</returns>
		public HumanBodyBones  GetMirrorBone()
		{
			// Every case below sets this before the break, and the default case throws, so no path
			// returns it unassigned.
			HumanBodyBones  result;

			// The switch checks the serialized bone, so changing Bone through the setter changes
			// the answer on the next call.
			switch ( Bone )
			{
				// Bones on the body's midline (Hips, Spine, Chest, UpperChest, Neck, Head, Jaw)
				// have no other-side twin and return LastBone; callers should treat LastBone as
				// "no mirror" rather than as a real bone.
				case HumanBodyBones.Hips:
					result = HumanBodyBones.LastBone;
					break;

				// Each sided bone maps to the same bone on the other side, and the table is its
				// own inverse: LeftUpperLeg gives RightUpperLeg, and calling again with
				// RightUpperLeg gives LeftUpperLeg.
				case HumanBodyBones.LeftUpperLeg:
					result = HumanBodyBones.RightUpperLeg;
					break;

				case HumanBodyBones.RightUpperLeg:
					result = HumanBodyBones.LeftUpperLeg;
					break;

				case HumanBodyBones.LeftLowerLeg:
					result = HumanBodyBones.RightLowerLeg;
					break;

				case HumanBodyBones.RightLowerLeg:
					result = HumanBodyBones.LeftLowerLeg;
					break;

				case HumanBodyBones.LeftFoot:
					result = HumanBodyBones.RightFoot;
					break;

				case HumanBodyBones.RightFoot:
					result = HumanBodyBones.LeftFoot;
					break;

				case HumanBodyBones.Spine:
					result = HumanBodyBones.LastBone;
					break;

				case HumanBodyBones.Chest:
					result = HumanBodyBones.LastBone;
					break;

				case HumanBodyBones.UpperChest:
					result = HumanBodyBones.LastBone;
					break;

				case HumanBodyBones.Neck:
					result = HumanBodyBones.LastBone;
					break;

				case HumanBodyBones.Head:
					result = HumanBodyBones.LastBone;
					break;

				case HumanBodyBones.LeftShoulder:
					result = HumanBodyBones.RightShoulder;
					break;

				case HumanBodyBones.RightShoulder:
					result = HumanBodyBones.LeftShoulder;
					break;

				case HumanBodyBones.LeftUpperArm:
					result = HumanBodyBones.RightUpperArm;
					break;

				case HumanBodyBones.RightUpperArm:
					result = HumanBodyBones.LeftUpperArm;
					break;

				case HumanBodyBones.LeftLowerArm:
					result = HumanBodyBones.RightLowerArm;
					break;

				case HumanBodyBones.RightLowerArm:
					result = HumanBodyBones.LeftLowerArm;
					break;

				case HumanBodyBones.LeftHand:
					result = HumanBodyBones.RightHand;
					break;

				case HumanBodyBones.RightHand:
					result = HumanBodyBones.LeftHand;
					break;

				case HumanBodyBones.LeftToes:
					result = HumanBodyBones.RightToes;
					break;

				case HumanBodyBones.RightToes:
					result = HumanBodyBones.LeftToes;
					break;

				case HumanBodyBones.LeftEye:
					result = HumanBodyBones.RightEye;
					break;

				case HumanBodyBones.RightEye:
					result = HumanBodyBones.LeftEye;
					break;

				case HumanBodyBones.Jaw:
					result = HumanBodyBones.LastBone;
					break;

				// LastBone maps to itself, so passing the "no mirror" result back in still gives
				// "no mirror" instead of throwing.
				case HumanBodyBones.LastBone:
					result = HumanBodyBones.LastBone;
					break;

				// For the fingers, all left-hand cases come first and then all right-hand cases,
				// but they follow the same pattern: LeftIndexDistal gives RightIndexDistal and
				// RightIndexDistal gives LeftIndexDistal.
				case HumanBodyBones.LeftThumbProximal:
					result = HumanBodyBones.RightThumbProximal;
					break;

				case HumanBodyBones.LeftThumbIntermediate:
					result = HumanBodyBones.RightThumbIntermediate;
					break;

				case HumanBodyBones.LeftThumbDistal:
					result = HumanBodyBones.RightThumbDistal;
					break;

				case HumanBodyBones.LeftIndexProximal:
					result = HumanBodyBones.RightIndexProximal;
					break;

				case HumanBodyBones.LeftIndexIntermediate:
					result = HumanBodyBones.RightIndexIntermediate;
					break;

				case HumanBodyBones.LeftIndexDistal:
					result = HumanBodyBones.RightIndexDistal;
					break;

				case HumanBodyBones.LeftMiddleProximal:
					result = HumanBodyBones.RightMiddleProximal;
					break;

				case HumanBodyBones.LeftMiddleIntermediate:
					result = HumanBodyBones.RightMiddleIntermediate;
					break;

				case HumanBodyBones.LeftMiddleDistal:
					result = HumanBodyBones.RightMiddleDistal;
					break;

				case HumanBodyBones.LeftRingProximal:
					result = HumanBodyBones.RightRingProximal;
					break;

				case HumanBodyBones.LeftRingIntermediate:
					result = HumanBodyBones.RightRingIntermediate;
					break;

				case HumanBodyBones.LeftRingDistal:
					result = HumanBodyBones.RightRingDistal;
					break;

				case HumanBodyBones.LeftLittleProximal:
					result = HumanBodyBones.RightLittleProximal;
					break;

				case HumanBodyBones.LeftLittleIntermediate:
					result = HumanBodyBones.RightLittleIntermediate;
					break;

				case HumanBodyBones.LeftLittleDistal:
					result = HumanBodyBones.RightLittleDistal;
					break;

				// These right-hand finger cases undo the left-hand ones above, so each finger
				// joint mirrors back to where it started.
				case HumanBodyBones.RightThumbProximal:
					result = HumanBodyBones.LeftThumbProximal;
					break;

				case HumanBodyBones.RightThumbIntermediate:
					result = HumanBodyBones.LeftThumbIntermediate;
					break;

				case HumanBodyBones.RightThumbDistal:
					result = HumanBodyBones.LeftThumbDistal;
					break;

				case HumanBodyBones.RightIndexProximal:
					result = HumanBodyBones.LeftIndexProximal;
					break;

				case HumanBodyBones.RightIndexIntermediate:
					result = HumanBodyBones.LeftIndexIntermediate;
					break;

				case HumanBodyBones.RightIndexDistal:
					result = HumanBodyBones.LeftIndexDistal;
					break;

				case HumanBodyBones.RightMiddleProximal:
					result = HumanBodyBones.LeftMiddleProximal;
					break;

				case HumanBodyBones.RightMiddleIntermediate:
					result = HumanBodyBones.LeftMiddleIntermediate;
					break;

				case HumanBodyBones.RightMiddleDistal:
					result = HumanBodyBones.LeftMiddleDistal;
					break;

				case HumanBodyBones.RightRingProximal:
					result = HumanBodyBones.LeftRingProximal;
					break;

				case HumanBodyBones.RightRingIntermediate:
					result = HumanBodyBones.LeftRingIntermediate;
					break;

				case HumanBodyBones.RightRingDistal:
					result = HumanBodyBones.LeftRingDistal;
					break;

				case HumanBodyBones.RightLittleProximal:
					result = HumanBodyBones.LeftLittleProximal;
					break;

				case HumanBodyBones.RightLittleIntermediate:
					result = HumanBodyBones.LeftLittleIntermediate;
					break;

				case HumanBodyBones.RightLittleDistal:
					result = HumanBodyBones.LeftLittleDistal;
					break;

				// Every named HumanBodyBones value has its own case above, so this is reached only
				// by an integer cast to the enum that matches no named value.
				default:
					// The exception has no message or parameter name, so callers see only its
					// type.
					throw new ArgumentOutOfRangeException();
			}

			return result;
		}

		// ========================================================

		private void  Awake()
		{
			// Relying on the bone enum lining up with the HumanTrait.BoneName indices:
			_hoverTooltip.tooltipText = HumanTrait.BoneName[ ( int ) Bone ];
		}

		/// <summary>
		/// Removing the listener here pairs with adding it in OnEnable, so each time the object is
		/// disabled and enabled again the toggle still holds just one OnSelected listener and no
		/// change is reported twice.
		/// </summary>
		private void  OnDisable()
		{
			// The Toggle property must still point to the same toggle that was set up in OnEnable;
			// if it was swapped while enabled, this removes nothing from the old toggle.
			Toggle.onValueChanged.RemoveListener( OnSelected );
		}

		private void  OnEnable()
		{
			// Toggle must be assigned before the object is enabled, or this throws a null
			// reference error here.
			Toggle.onValueChanged.AddListener( OnSelected );
		}

		/// <summary>
		/// Called for both on and off changes, so listeners hear about a deselect as well as a
		/// select and must check the flag.
		/// </summary>
		private void  OnSelected( bool bIsOn )
		{
			// Invoke the event whenever this bone's toggle changes:
			SelectionChanged.Invoke( this, bIsOn );
		}

		// ========================================================

		/// <summary>
		/// Event to fire when the selection changes:
		/// </summary>
		[NonSerialized]
		public UnityEvent<BoneSelection, bool>  SelectionChanged = new UnityEvent<BoneSelection, bool>();
	}
}
