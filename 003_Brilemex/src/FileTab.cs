/*
 * An empty MonoBehaviour for the file tab, holding no fields or methods.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class FileTab : MonoBehaviour
    {

    }
}
