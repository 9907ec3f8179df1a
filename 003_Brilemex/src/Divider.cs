/*
 * Exposes two inspector-assigned buttons as read-only properties: FirstButton returns the left one
 * and SecondButton the right one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class Divider : MonoBehaviour
	{
		public Button FirstButton {
			get => LeftPanelButtonToSet;
			private set => LeftPanelButtonToSet = value;
		}

		public Button SecondButton {
			get => RightPanelButtonToSet;
			private set => RightPanelButtonToSet = value;
		}

		[SerializeField] private Button LeftPanelButtonToSet;
		[SerializeField] private Button RightPanelButtonToSet;
	}
}
