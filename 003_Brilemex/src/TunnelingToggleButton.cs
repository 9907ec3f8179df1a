/*
 * An empty component class with no fields, methods or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TunnelingToggleButton : MonoBehaviour
    {
    }
}
