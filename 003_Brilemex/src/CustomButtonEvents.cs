/*
 * Turns EventSystem pointer down and up callbacks on this object into two UnityEvents that other
 * code can subscribe to.
 */
using System.IO.Compression;
using System;
using Debug = UnityEngine.Debug;

using Brilemex.Serialization;
using Unity.Mathematics;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Brilemex
{
public sealed class CustomButtonEvents : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
    /// <summary>
    /// Listeners can only be added in code; these events are not serialized, and each field holds
    /// one instance for the component's lifetime.
    /// </summary>
    [NonSerialized] public readonly UnityEvent PointerDownEvent = new UnityEvent();
    [NonSerialized] public readonly UnityEvent PointerUpEvent = new UnityEvent();

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        this.PointerDownEvent.Invoke();

    }
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        this.PointerUpEvent.Invoke();
    }

}
}
