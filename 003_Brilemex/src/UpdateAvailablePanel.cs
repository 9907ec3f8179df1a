/*
 * Shows an update prompt when a notification reports an update, and otherwise only logs, and only
 * outside the editor. ShowUpdateInfo stores the link that the update button later opens before
 * quitting.
 */
namespace Brilemex
{
	using UnityEngine;
	using UnityEngine.UI;
	// shows the update link panel if the app version is outdated

	public sealed class UpdateAvailablePanel : MonoBehaviour
	{
		[SerializeField]
		private Button
			noThanks,
			updateNow;
		[SerializeField] private TMPro.TMP_Text? version,
			releaseDate,
			changelog;
		[SerializeField] private ScrollRect scroll;
		public void ShowUpdateInfo(UpdateChecker.UpdateNotification notification)
		{
			if (notification.HasUpdate)
			{
				if (!Application.isEditor) Debug.Log("Update available.");
				updateUrl = notification.Link;
				changelog.text = notification.Changelog;
				transform.SetAsLastSibling();
				gameObject.SetActive(true);
				// 1 is the top of the scroll range, so the changelog is shown from its beginning.
				scroll.verticalNormalizedPosition = 1f;
			}
			else if (!Application.isEditor) Debug.Log("Up to date.");
		}

		private void Awake()
		{
			noThanks.onClick.AddListener(() => gameObject.SetActive(false));
			updateNow.onClick.AddListener(() =>
			{
				Application.OpenURL(updateUrl);
				Application.Quit();
			});
		}

		private string updateUrl = "https://downloads.example";
	}
}
