/*
 * Holds one recorded take with its name, an optional animatable id, its recording settings, and
 * nullable slots for human, facial, audio and several transform animations. Unlike Clip, which
 * points to its animations through integer ids, a take embeds the animation objects themselves.
 * Any of these slots may be null.
 */
using System;
using Brilemex.Serialization.V1;
using UnityEngine;

namespace Brilemex.Serialization.V1
{
    public class Take
    {
        [JetBrains.Annotations.NotNull]
        public String Name { get; set; }
        
        public Int32? AnimatableId { get; set; }
        
        [JetBrains.Annotations.NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public HumanAnimation HumanAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public FacialAnimation FacialAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public AudioClipAnimation AudioClipAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public TransformAnimation TransformAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public TransformAnimation HeadsetAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public TransformAnimation LeftControllerAnimation { get; set; }

        [JetBrains.Annotations.CanBeNull]
        public TransformAnimation RightControllerAnimation { get; set; }
        
        [JetBrains.Annotations.CanBeNull]
        public TransformAnimation HeadRelativeToPhoneAnimation { get; set; }
        
        /// <summary>
        /// These are nullable Unity Pose structs, and null leaves that pose unset.
        /// </summary>
        public Pose? VRPhonePose { get; set; }
        
        public Pose? ARPhonePose { get; set; }
        
        /// <summary>
        /// In and Out may be null, while CurrentTime is a plain float that defaults to 0.
        /// </summary>
        public Single? In { get; set; }

        public Single? Out { get; set; }
        
        public Single CurrentTime { get; set; }
    }
}
