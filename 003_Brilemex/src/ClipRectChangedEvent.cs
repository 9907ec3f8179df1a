/*
 * A UnityEvent subclass carrying two floats and an optional Vector2.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    public sealed class ClipRectChangedEvent : UnityEvent<float, float, Vector2?>
    {
    }
}
