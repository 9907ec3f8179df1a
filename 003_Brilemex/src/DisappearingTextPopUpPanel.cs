/*
 * Shows a notification panel whenever UI.NotificationRequested fires, then hides it after
 * ConfirmationTimeInSeconds through a coroutine, or when the Done button is clicked, which also
 * hands the latest text to LoadingOverlay.CopyToBuffer. CustomAwake must run to subscribe. The
 * subscription lasts until OnDestroy, so it still works while the panel is inactive, and it is
 * what reactivates the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brilemex
{
	public sealed class DisappearingTextPopUpPanel : MonoBehaviour, IAwakeable
	{
		[SerializeField] private float ConfirmationTimeInSeconds = 5f;
		
		[SerializeField] private Button DoneButton;
		[SerializeField] private TMP_Text Text;

		[SerializeField] private string PreviousText = "";

		/// <summary>
		/// Holds the running hide coroutine so a new notification can stop it before starting a
		/// fresh one; the coroutine clears this itself when it finishes.
		/// </summary>
		private IEnumerator ActiveDisappearingTextPopUpPanelEnumerator;

		private string LatestConfirmation = "";

		public void StopHideTimer() {
			if (ActiveDisappearingTextPopUpPanelEnumerator != null) {
				StopCoroutine(ActiveDisappearingTextPopUpPanelEnumerator);
			}
		}

		public void StartHideTimer() {
			StartCoroutine(ActiveDisappearingTextPopUpPanelEnumerator =
					CreateDisappearingTextPopUpPanelEnumerator());
		}

		public void CustomAwake() {
			UI.NotificationRequested += OnConfirmationRequested;
		}

		private void OnDestroy() {
			UI.NotificationRequested -= OnConfirmationRequested;
		}

		private void OnDisable() {
			DoneButton.onClick.RemoveListener(OnClick);
		}

		private void OnEnable() {
			DoneButton.onClick.AddListener(OnClick);
		}

		private void OnClick() {
			gameObject.SetActive(false);
			LoadingOverlay.CopyToBuffer.Invoke(LatestConfirmation);
		}

		private IEnumerator CreateDisappearingTextPopUpPanelEnumerator() {
			yield return new WaitForSeconds(ConfirmationTimeInSeconds);

			gameObject.SetActive(false);
			ActiveDisappearingTextPopUpPanelEnumerator = null;
		}

		private void OnConfirmationRequested(string text) {
			// The panel is activated first because Unity cannot start a coroutine on an inactive
			// object.
			gameObject.SetActive(true);
			LatestConfirmation = text;
			Text.text = text;
			StopHideTimer();
			ActiveDisappearingTextPopUpPanelEnumerator = CreateDisappearingTextPopUpPanelEnumerator();
			StartCoroutine(ActiveDisappearingTextPopUpPanelEnumerator);
		}
	}
}
