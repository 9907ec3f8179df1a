/*
 * Runs CustomAwake on every IAwakeable on or below this object, inactive ones included, then
 * deactivates each direct child so that panels start hidden but already subscribed.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class AwakeAndDisableAllChildren : MonoBehaviour
    {
        private void Awake()
        {
            var array = GetComponentsInChildren<IAwakeable>(true);
            foreach (var component in array)
                component.CustomAwake();
            foreach (Transform child in transform)
                child.gameObject.SetActive(false);
        }
    }
}
