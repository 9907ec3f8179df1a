// Stand-in for TriLib's standalone file browser (TriLibCore.SFB): the dialogs answer with the paths in BRILEMEX_FILE_DIALOG.
using System;
using System.Collections.Generic;
using System.IO;

namespace TriLibCore.SFB
{
	public class ExtensionFilter
	{
		public string Name;
		public string[] Extensions;

		public ExtensionFilter(string filterName, params string[] filterExtensions)
		{
			Name = filterName;
			Extensions = filterExtensions;
		}
	}

	/// <summary>A chosen file: its path, and whether one was chosen.</summary>
	public class ItemWithStream
	{
		public string Name { get; set; }
		public bool HasData => !string.IsNullOrEmpty(Name);
	}

	/// <summary>
	/// No dialog is shown: the user's answer is the environment setting BRILEMEX_FILE_DIALOG, a list of
	/// paths separated by the system's path separator. When it is unset or empty, nothing is chosen.
	/// </summary>
	public static class StandaloneFileBrowser
	{
		private const string AnswerSetting = "BRILEMEX_FILE_DIALOG";

		private static string[] Answer()
		{
			var value = Environment.GetEnvironmentVariable(AnswerSetting);
			return string.IsNullOrEmpty(value)
				? new string[0]
				: value.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>The given paths (only the first unless multiselect), or an empty list.</summary>
		public static IList<ItemWithStream> OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
		{
			var items = new List<ItemWithStream>();
			foreach (var path in Answer())
			{
				items.Add(new ItemWithStream { Name = path });
				if (!multiselect) break;
			}
			return items;
		}

		/// <summary>The first given path, or null.</summary>
		public static ItemWithStream SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
		{
			var answer = Answer();
			return answer.Length == 0 ? null : new ItemWithStream { Name = answer[0] };
		}
	}
}
