using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Outline drawn around a character's meshes, in the character's colour. Drawing is the
    /// renderer's part; the component keeps the colour it is given.
    /// </summary>
    public class Outline : MonoBehaviour
    {
        public Color Rendering_Outline_color = Color.white;
    }
}
