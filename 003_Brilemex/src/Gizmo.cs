/*
 * Exposes a Clicked event that any caller can raise through RaiseClicked.
 */
using System;
using UnityEngine;

#nullable disable

namespace Brilemex
{
    public sealed class Gizmo : MonoBehaviour
    {
        public event Action Clicked;

        public void RaiseClicked() => Clicked?.Invoke();
    }
}
