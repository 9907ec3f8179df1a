/*
 * Subscribes one handler to the Changed events of five settings (two bad-joint deviance limits,
 * finger tracking, wrist rotation copying and face tracking) on construction, and UnhookChanges
 * detaches the same five.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class ChangeWatcher
    {
        public ChangeWatcher()
        {
            Settings.BadJointDetectionMaxDevianceFromMedian.Changed += OnChanged;
            Settings.BadJointDetectionMaxDevianceFromMedianHands.Changed += OnChanged;
            Settings.FingerTracking.Changed += OnChanged;
            Settings.CopyWristRotationFromHandTracking.Changed += OnChanged;
            Settings.FaceTracking.Changed += OnChanged;
        }

        /// <summary>
        /// Call this before dropping an instance, because each event subscription keeps a reference
        /// to this object until it is removed.
        /// </summary>
        public void UnhookChanges()
        {
            Settings.BadJointDetectionMaxDevianceFromMedian.Changed -= OnChanged;
            Settings.BadJointDetectionMaxDevianceFromMedianHands.Changed -= OnChanged;
            Settings.FingerTracking.Changed -= OnChanged;
            Settings.CopyWristRotationFromHandTracking.Changed -= OnChanged;
            Settings.FaceTracking.Changed -= OnChanged;
        }

        public void OnChanged()
        {
            
        }
    }
}
