using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// Holds the selection list the presets search by bone and the event raised after a preset is
    /// applied.
    /// </summary>
    public sealed class IKSelectionVisualization : MonoBehaviour
    {
        // Prefab template for creating IK selection items
        [SerializeField] private IKSelection prefab;

        // UI Image component for displaying visualization
        [SerializeField] private Image image;

        // Public property for accessing the apply completed event
        public UnityEvent ApplyCompleted => _on_update;


        // List of all IK selection items
        public List<IKSelection> Selections = new List<IKSelection>();

        // Reusable list for visualization vertices
        private readonly List<Vector3> vertices = new List<Vector3>();

        // Unity event for notifying when a selection preset has been applied
        private readonly UnityEvent _on_update = new UnityEvent();
    }
}
