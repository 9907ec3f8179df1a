/*
 * Gives lazy access to the dialog, error and update-available panels among this object's children,
 * inactive ones included. The first non-null result of each search is cached.
 */
using UnityEngine;

namespace Brilemex
{
    public class NotificationsAndPrompts : MonoBehaviour
    {
        private DialogPanel dialogPanel;
        private ErrorPanel errorPanel;
        private UpdateAvailablePanel updateAvailablePanel;
        public DialogPanel DialogPanel => dialogPanel ??= gameObject.GetComponentInChildren<DialogPanel>(true);
        public ErrorPanel ErrorPanel => errorPanel ??= gameObject.GetComponentInChildren<ErrorPanel>(true);
        public UpdateAvailablePanel UpdateAvailablePanel => updateAvailablePanel ??= gameObject.GetComponentInChildren<UpdateAvailablePanel>(true);
    }
}
