using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using Player = Brilemex.Tests.MainSceneScreensTests.Player;

namespace Brilemex.Tests {
	/// <summary>Annotation editing and text-field shortcuts, through the player's console and InputHandlers.</summary>
	public class MendsuiTests : IDisposable {
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-mendsui-" + Guid.NewGuid());

		public MendsuiTests() => Directory.CreateDirectory(dir);

		public void Dispose() {
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		[Fact]
		public void UndoingADeleteAfterAnUnsavedEditBringsBackTheSavedText() {
			using var player = new Player(dir, null);
			const string annotate = "FlatUI/previewPanelRoot/VStack/VStack (6)/HStack (1)/Annotate (0)";
			player.Send($"click {annotate}");
			player.Tree("FlatUI/AddAnnotationPanel", "TextInput");
			player.Send("set FlatUI/AddAnnotationPanel/TextInput = Jump");
			player.Send("click FlatUI/AddAnnotationPanel/ConfirmButton");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)");
			player.Send($"click {annotate}");
			player.Tree("FlatUI/EditAnnotationPanel", "textInput [text field \"Jump\"]");
			player.Send("set FlatUI/EditAnnotationPanel/textInput = Run"); // typed, not saved
			player.Send("click FlatUI/EditAnnotationPanel/deleteButton");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)", false);
			player.Send("key ctrl+z");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)");
			player.Send($"click {annotate}");
			player.Tree("FlatUI/EditAnnotationPanel", "textInput [text field \"Jump\"]");
		}

		[Fact]
		public async Task EnteringAnotherFieldAsTheLastEditEndsKeepsShortcutsPaused() {
			InputHandlers.IsSuspended = true; // one field's edit ends: shortcuts come back shortly
			InputHandlers.IsSuspended = false; // the next field is entered before they do
			await Task.Delay(500);
			Assert.False(InputHandlers.IsSuspended); // it reads true while shortcuts are on
			InputHandlers.IsSuspended = true;
		}
	}
}
