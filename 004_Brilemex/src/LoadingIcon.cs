/*
 * Spins its object about Z at 300 degrees a second, scaled by frame time.
 */
using UnityEngine;

namespace Brilemex
{
	public sealed class LoadingIcon : MonoBehaviour
	{
		readonly Vector3 rotation = new Vector3(0, 0, 300);

		void Update()
		{
			transform.Rotate(rotation * Time.deltaTime);
		}
    }
}
