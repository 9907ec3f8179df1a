/*
 * Sets a track header's caption from the reach target, naming a lock for the left or right foot.
 */
using System;
using TMPro;
using UnityEngine;

namespace Brilemex
{
    public sealed class UITrackHeaderReach : MonoBehaviour
    {
        [SerializeField] private TMP_Text headerTxt;

        public void SetReachTarget(Serialization.ReachTarget reachTarget)
        {
            switch (reachTarget)
            {
                case Serialization.ReachTarget.LeftFoot:
                    headerTxt.text = "Left Foot Lock";
                    break;

                case Serialization.ReachTarget.RightFoot:
                    headerTxt.text = "Right Foot Lock";
                    break;

                // Any other ReachTarget value throws, so a new enum member needs its own case
                // here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(reachTarget), reachTarget, null);
            }
        }
    }
}
