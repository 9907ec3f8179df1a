/*
 * Yes/no confirmation panel: Show stores a callback and opens the panel, Yes runs that callback
 * and then hides, and No only hides. The callback is never cleared, so Show must be called before
 * any Yes click.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class ConfirmVideoConversionPanel : MonoBehaviour
    {
        [SerializeField] private Button Yes;
        [SerializeField] private Button No;

        [SerializeField] private TMP_Text Text;

        private Action YesAction;

        public void Show([NotNull] Action action)
        {
            YesAction = action;
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            No.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
            });

            Yes.onClick.AddListener(() =>
            {
                YesAction();

                gameObject.SetActive(false);
            });
        }
    }
}
