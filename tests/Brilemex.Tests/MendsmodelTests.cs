using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>Mended faults a run shows, through the player's console.</summary>
	public class MendsmodelTests : IDisposable {
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-mends-").FullName;

		public void Dispose() {
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		[Fact]
		public void SavingAfterAProjectFailedToLoadLeavesItsFile() {
			var broken = Path.Combine(dir, "broken.brilemex");
			File.WriteAllText(broken, "not a project");
			using var player = new MainSceneScreensTests.Player(dir, null, broken);
			player.Wait(() => player.Output.Contains("An error occurred while loading the project."), "load error");
			// Saving asks where (the dialog answers nothing) instead of writing the reset project over the file.
			player.Send("click FlatUI/menuWindow/Files/TabProject/saveButton");
			var timer = Stopwatch.StartNew();
			while (timer.Elapsed < TimeSpan.FromSeconds(10) && File.ReadAllText(broken) == "not a project") Thread.Sleep(200);
			Assert.Equal("not a project", File.ReadAllText(broken));
		}
	}
}
