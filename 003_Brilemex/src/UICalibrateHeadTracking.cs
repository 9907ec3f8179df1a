/*
 * Exposes a calibrate button for other code to wire up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class UICalibrateHeadTracking : MonoBehaviour
    {
        public Button CalibrateButton;
    }    
}
