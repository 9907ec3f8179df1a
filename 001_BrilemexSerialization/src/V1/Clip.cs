/*
 * Describes one clip that a Track lists by name, with recording settings, a nullable animatable id
 * and nullable ids for each animation kind. Begin, CroppedStart and CroppedEnd are plain floats
 * that default to 0.
 */
using System;
using Brilemex.Serialization.V1;

namespace Brilemex.Serialization.V1
{
    public class Clip
    {
        [JetBrains.Annotations.NotNull]
        public String Name { get; set; }
        
        public Int32? AnimatableId { get; set; }
        
        [JetBrains.Annotations.NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        
        public Int32? HumanAnimationId { get; set; }
        public Int32? FacialAnimationId { get; set; }
        public Int32? AudioClipAnimationId { get; set; }
        public Int32? TransformAnimationId { get; set; }
        
        public Single Begin { get; set; }
        public Single CroppedStart { get; set; }
        public Single CroppedEnd { get; set; }
    }
}
