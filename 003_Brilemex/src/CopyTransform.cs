using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Copies an object transform onto a different object
    /// </summary>
    public sealed class CopyTransform : MonoBehaviour
    {
        /// <summary>
        /// Whether to write to the local transform of this object instead of its world transform.
        /// </summary>
        public bool writeLocal;
        /// <summary>
        /// Which transform to copy.
        /// </summary>
        public Transform source;
        /// <summary>
        /// Whether to copy the position of <see cref="source"/>.
        /// </summary>
        public bool copyPosition = true;
        /// <summary>
        /// Whether to copy the rotation of <see cref="source"/>.
        /// </summary>
        public bool copyRotation = true;

        /// <summary>
        /// Whether to read the world space transform of <see cref="source"/> instead of its local transform.
        /// </summary>
        public bool readWorldSpace = true;

        public Vector3 positionOffset = Vector3.zero;

        public Quaternion rotationOffset = Quaternion.identity;

        public float scale = 1.0f;

        /// <summary>
        /// Runs on the physics step; source must be assigned or this throws every step.
        /// </summary>
        private void FixedUpdate()
        {
            var otherRot = readWorldSpace ? source.rotation : source.localRotation;
            var otherPos = readWorldSpace ? source.position : source.localPosition;

            if (writeLocal)
            {
                if (copyRotation)
                    transform.localRotation = rotationOffset * otherRot;
                if (copyPosition)
                    transform.localPosition = (otherPos + transform.rotation * positionOffset) * scale;
            }
            else
            {
                if (copyRotation)
                    transform.rotation = rotationOffset * otherRot;
                if (copyPosition)
                    transform.position = (otherPos + transform.rotation * positionOffset) * scale;
            }
        }
    }
}
