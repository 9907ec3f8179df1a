using UnityEngine;

namespace Brilemex.Components;

public sealed class AnimateComponent : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // Scaling by deltaTime keeps the spin rate independent of frame rate. At 300 degrees per
        // second about Z, one turn takes about 1.2 seconds.
        transform.Rotate(degreesPerSecond * Time.deltaTime);
    }

    readonly Vector3 degreesPerSecond = new Vector3(0, 0, 300);
}
