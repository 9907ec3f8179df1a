using System;
using System.IO;
using System.Linq;
using Brilemex;
using Brilemex.Serialization;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	[Collection("CurrentProject")]
	public class UserImportExportTests : IDisposable {
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-user-").FullName;
		private readonly PlayerTests player = new PlayerTests();

		public void Dispose() {
			Directory.Delete(dir, true);
			player.Dispose();
		}

		[Fact]
		public void ExportToARelativePathWritesKeysFromInToOut() {
			var a = player.WriteProject("a.brilemex", ExportTests.WriteHumanoidGlb(dir, "Rig"));
			var (code, output) = player.Run(null, "-p", a, "-a", "0", "-i", "0", "-o", "45", "-e", "out.glb", "-q");
			Assert.True(code == 0, output);
			var animation = Assert.Single(SharpGLTF.Schema2.ModelRoot.Load(player.File("out.glb")).LogicalAnimations);
			Assert.Equal(42, animation.Channels.Count);
		}
	}
}
