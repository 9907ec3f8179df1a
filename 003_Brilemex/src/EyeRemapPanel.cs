/*
 * Rotates one or both eye bones in response to a min-max slider, mapping the eye's angle on one
 * axis from its configured range into the slider's left-right span. InitializeEyes chooses the
 * eyes and ranges from a BoneGroup. It must run before the component is enabled, since OnEnable
 * subscribes to the slider's events. Drag start captures each eye's local Euler angles. Each value
 * change recomputes the rotation from that captured pose, and drag end submits an EyeRemapCommand
 * to UndoHistory.
 */
using UnityEngine;
using UnityEngine.Events;
using JetBrains.Annotations;
using TMPro;
using UnityEngine.UI;


namespace Brilemex
{

    public sealed class EyeRemapPanel : MonoBehaviour
    {

        private BoneGroup eyeGroup;
        private EyeRemapRange primaryRange;
        private Transform primaryEye;
        private Brilemex brilemex;
        [CanBeNull] private EyeRemapRange secondaryRange;
        [CanBeNull] private Transform secondaryEye;
        [CanBeNull] private Vector3 secondaryStartRotation;
        
        private MinMaxSlider slider;
        private Vector3 primaryStartRotation;
        private TimelinePlayback timelinePlayback;

        public void InitializeEyes(MinMaxSlider _slider, Brilemex _brilemex, BoneGroup _eye)
        {
            

            slider = _slider;
            brilemex = _brilemex;

            // Default and Group1 select the left eye, and Group2 and Group3 select the right eye.
            // Any other group drives the left eye as primary and the right eye as secondary.
            if (_eye == default(BoneGroup) || _eye == BoneGroup.Group1)
            {
                primaryEye = _brilemex.PoseVisualizer.Animator
                    .GetBoneTransform(HumanBodyBones.LeftEye);
                
                primaryRange = _brilemex.PoseVisualizer.LeftEyeRange;
            }
            else if (_eye == BoneGroup.Group2  || _eye == 
                     BoneGroup.Group3)
            {
                primaryEye = _brilemex.PoseVisualizer.Animator
                    .GetBoneTransform(HumanBodyBones.RightEye);
                 
                primaryRange = _brilemex.PoseVisualizer.RightEyeRange;
            }
            else
            {
                primaryEye = _brilemex.PoseVisualizer.Animator
                    .GetBoneTransform(HumanBodyBones.LeftEye);
                
                primaryRange = _brilemex.PoseVisualizer.LeftEyeRange;

                
                secondaryEye = _brilemex.PoseVisualizer.Animator.GetBoneTransform(HumanBodyBones.RightEye);
                
                secondaryRange = _brilemex.PoseVisualizer.RightEyeRange;
            }

            eyeGroup = _eye;
            

        }

        private void Awake()
        {
            timelinePlayback = FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
        }

        private Vector3 RemapRotation(float _left, float _right, in Vector3 _rotation, in EyeRemapRange _max)
        {
            // Unity reports Euler angles in the range 0 to 360, so each axis is folded into -180
            // to 180 before it is compared with the signed range; for example, 350 becomes -10.
            var v = _rotation;
            

            while (v.y > 180f) v.y -= 360f;
            while (v.y < -180f) v.y += 360f;
            while (v.x > 180f) v.x -= 360f;
            while (v.x < -180f) v.x += 360f;

            // Together with InitializeEyes, this gives the axis for each group: default, Group2
            // and Group4 remap the horizontal (y) angle, while Group1, Group3 and all other groups
            // remap the vertical (x) angle.
            if (eyeGroup == default(BoneGroup)  || eyeGroup == 
                BoneGroup.Group2  || eyeGroup == 
                BoneGroup.Group4)
            {
                // Both InverseLerp and Lerp clamp, so the result always stays between left and
                // right. For example, y = -10 with a range of -30 to 30 gives t = 0.333, and with
                // left 0.2 and right 0.8 the new y is 0.4.
                v.y = Mathf.Lerp(_left, _right, Mathf.InverseLerp(_max.MinHorizontal, _max.MaxHorizontal, v.y));
            }
            else
            {
                v.x = Mathf.Lerp(_left, _right, Mathf.InverseLerp(_max.MinVertical, _max.MaxVertical, v.x));
            }

            return v;
        }
    
        

        private void OnDisable()
        {
            slider.OnDragStarted
                .RemoveListener(HandleDragStarted);  
            
            slider.OnValuesChanged
                .RemoveListener(HandleValuesChanged);
            
            slider.OnDragEnded
                .RemoveListener(HandleDragEnded);
        }

        private void OnEnable()
        {
            slider.OnDragStarted
                .AddListener(HandleDragStarted);  
            
            slider.OnValuesChanged
                .AddListener(HandleValuesChanged);
            
            slider.OnDragEnded
                .AddListener(HandleDragEnded);
        }

        private void HandleDragEnded()
        {
            if (brilemex == null)
            {
                return;
            }

            UndoHistory.RunCommand
                (new EyeRemapCommand(brilemex,
                    eyeGroup,
                    slider));
        }

        private void HandleValuesChanged(float _left, float _right)
        {
            if (brilemex == null)
            {
                return;
            }
            
            // Always starts from the rotation captured at drag start, so repeated value changes
            // during one drag do not compound on each other.
            primaryEye.localEulerAngles 
                = RemapRotation(_left, _right, primaryStartRotation, primaryRange);
            
            if (secondaryEye != null)
            {
                secondaryEye.localEulerAngles
                    = RemapRotation(_left, _right, secondaryStartRotation, secondaryRange);
            }
            

        }

        private void HandleDragStarted()
        {
            
            primaryStartRotation = primaryEye.localEulerAngles;
            
            if (secondaryEye != null)
            {
                secondaryStartRotation =
                    secondaryEye.localEulerAngles;
            }

        }
    }

}
