/*
 * Holds state shared by virtual cameras: the cameras created at runtime, a visibility flag with
 * its change event, and the bundle prefab. CreateBundle instantiates that prefab and initializes
 * it with this object as launcher. Bundles add and remove their own cameras in RuntimeCameras.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    public sealed class VirtualCameraInstantiation : MonoBehaviour
    {
        [System.NonSerialized] public readonly UnityEvent VisibilityChanged = new UnityEvent();
        [System.NonSerialized] public readonly UnityEvent Preparing = new UnityEvent();
        public bool IsVisible;
        [Header("Cameras that are instantiated at runtime")]
        public List<Camera> RuntimeCameras;
        public bool AutoStart;
        [SerializeField] Transform flatPreviewParent;
        [SerializeField] VirtualCameraBundle prefabBundle;

        public void CreateBundle(int width, int height)
        {
            Instantiate(prefabBundle).Initialize(width, height, this, flatPreviewParent);
        }

        void MarkVisible()
        {
            IsVisible = true;
            VisibilityChanged.Invoke();
        }

        void MarkHidden()
        {
            IsVisible = false;
            VisibilityChanged.Invoke();
        }
    }
}
