/*
 * Spins its object about the z axis at 300 degrees per second, scaled by the frame time.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class LoadingIcon : MonoBehaviour
    {
        private void Update()
        {
            transform.Rotate(_angleVelocity * Time.deltaTime);
        }

        private readonly Vector3 _angleVelocity = new Vector3(0,0,300);
    }
}
