using UnityEngine;

namespace Brilemex {

    /// Component for the Brilemex Camera Settings panel, linking the panel object and its two cameras
    public sealed class CamerasPanel : MonoBehaviour
    {
        /// Link to the panel GameObject.
        public GameObject PanelObject;
        /// Link to the left UnityLikeCamera.
        public UnityLikeCamera LeftCamera;
        /// Link to the right UnityLikeCamera.
        public UnityLikeCamera RightCamera;
    }
}
