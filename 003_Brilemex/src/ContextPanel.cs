/*
 * Caches references in Awake: the take preview, clip context and rig context panels are looked up
 * among this object's children, and the layout element on the object itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class ContextPanel : MonoBehaviour
    {
        ClipContextPanel clipContextPanel;
        public TakePreviewPanel TakePreview;

        LayoutElement layoutElement;

        RigContextPanel rigContextPanel;

        void Awake()
        {
            TakePreview = GetComponentInChildren<TakePreviewPanel>();
            clipContextPanel = GetComponentInChildren<ClipContextPanel>();
            rigContextPanel = GetComponentInChildren<RigContextPanel>();
            layoutElement = GetComponent<LayoutElement>();
        }
    }
}
