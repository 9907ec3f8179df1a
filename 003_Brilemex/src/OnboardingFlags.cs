using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
	/// <summary>
	/// A static helper class that handles new user onboarding completion.
	/// </summary>
	public static class OnboardingFlags
	{
		/// <summary>
		/// Onboarding item types.
		/// </summary>
		public enum OnboardingStep
		{
			/// <summary>
			/// Keys are built from these integer values, so renumbering a member loses its saved
			/// state. None gets no key.
			/// </summary>
			None = 4,

			Welcome = 0,
			Profile = 1,
			Tour = 2,
			Tutorial = 3,

			Finish = 5,
			Preferences = 6,
			Permissions = 7,
			Notifications = 8,
			Theme = 9,
			Summary = 10,

			Complete = 11
		}

		[NotNull]
		private static readonly Dictionary<OnboardingStep, string> kStep2PlayerPrefs = CreateStepValueMap();

		[NotNull]
		private static Dictionary<OnboardingStep, string> CreateStepValueMap()
		{
			var values = Enum.GetValues(typeof(OnboardingStep));
			var result = new Dictionary<OnboardingStep, string>(values.Length);

			for (var i = 0; i < values.Length; i++) {
				var step = (OnboardingStep)values.GetValue(i);

				if (step == OnboardingStep.None) {
					continue;
				}

				// For example, Tour is stored under "Onboarding/2".
				result.Add(step, $"Onboarding/{(int)step}");
			}

			return result;
		}

		/// <summary>
		/// Marks the given item as completed.
		/// </summary>
		/// <param name="step">The item to mark.</param>
		public static void MarkCompleted(OnboardingStep step)
		{
			// None is ignored here but makes IsCompleted throw.
			if (step == OnboardingStep.None) {
				return;
			}

			PlayerPrefs.SetInt(kStep2PlayerPrefs[step], 1);
		}

		/// <summary>
		/// Queries if the given item is marked as completed.
		/// </summary>
		/// <param name="step">The item to query.</param>
		/// <returns>True if the item is marked as completed.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if the item is <see cref="OnboardingStep.None"/>.</exception>
		public static bool IsCompleted(OnboardingStep step)
		{
			if (step == OnboardingStep.None) {
				throw new ArgumentOutOfRangeException(nameof(step), step, null);
			}

			// Only an exact 1 counts as completed; a missing key reads as 0.
			return PlayerPrefs.GetInt(kStep2PlayerPrefs[step], 0) == 1;
		}

		/// <summary>
		/// Reset the onboarding to state where the user sees it for the first time.
		/// </summary>
		public static void ResetAll()
		{
			// Deletes only the keys of the current members.
			foreach (var str in kStep2PlayerPrefs.Values) {
				PlayerPrefs.DeleteKey(str);
			}
		}
	}
}
