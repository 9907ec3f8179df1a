using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    // The "Agreement Required" dialog: it takes over the whole window until the user
    // either accepts the agreement or quits.
    public sealed class LegalOverlayPanel : MonoBehaviour
    {
        [SerializeField] private Button agree;
        [SerializeField] private Button decline;

        public event System.Action Closed;

        private void OnEnable()
        {
            var text = AgreementText();
            // Passing true includes inactive children.
            foreach (var tmp in GetComponentsInChildren<TMP_Text>(true))
            {
                if (tmp.gameObject.name == "Title")
                    tmp.text = "End User License Agreement";
                else if (tmp.transform.parent != null && tmp.transform.parent.name == "Content")
                    SetAgreementText(tmp, text);
            }

            agree.onClick.AddListener(() =>
            {
                // Acceptance is saved before Closed fires, so subscribers already see it recorded.
                TermsOfService.SaveAcceptance();
                Closed?.Invoke();
                // Deactivating runs OnDisable, which sets input back to suspended.
                gameObject.SetActive(false);
            });
            decline.onClick.AddListener(Application.Quit);
            // Input is only unsuspended while this dialog is active.
            InputHandlers.IsSuspended = false;
        }

        private string AgreementText()
        {
            // A null from the loader falls back to this notice, so the dialog never shows empty
            // text.
            var text = LegalDocuments.ReadText()
                ?? "The End User License Agreement couldn't be found next to Brilemex. Please read it at https://vendor.example/eula before agreeing, or reinstall Brilemex.";
            return text + "\n\nPrivacy Policy: https://vendor.example/privacy\n"
                + "Third-party notices: THIRD-PARTY-NOTICES.txt next to Brilemex.";
        }

        // The agreement mounts into a vertical scroller, which sizes its viewport from
        // whatever the content rect reports. Tell the layout group how tall the text ends up.
        private static void SetAgreementText(TMP_Text tmp, string text)
        {
            tmp.text = text;
            if (tmp.rectTransform.parent is RectTransform parent && parent.name == "Content")
            {
                // Before the first layout pass the rect can report zero width, so 600 stands in to
                // keep the measured height finite.
                var width = tmp.rectTransform.rect.width > 1 ? tmp.rectTransform.rect.width : 600f;
                // The preferred height at this width plus 40 of padding; text measuring 960 tall
                // gives a 1000-tall content rect.
                float height = tmp.GetPreferredValues(text, width, 0).y + 40f;
                parent.sizeDelta = new Vector2(parent.sizeDelta.x, height);
            }
        }

        private void OnDisable()
        {
            InputHandlers.IsSuspended = true;
        }
    }
}
