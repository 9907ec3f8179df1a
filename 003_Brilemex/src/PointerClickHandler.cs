using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    /// <summary>
    /// Raises Clicked for every pointer click on its object.
    /// </summary>
    public sealed class PointerClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public event Action<PointerEventData> Clicked;

        public void OnPointerClick(PointerEventData eventData) => Clicked?.Invoke(eventData);
    }
}
