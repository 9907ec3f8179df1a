using System;
using Brilemex;
using Xunit;

namespace Brilemex.Tests {
	public class MendsioTests {
		[Fact]
		public void ALensWithNegativeAndExponentCellsReadsBackFromItsText() {
			var lens = new Matrix3x4(-384d, 0d, 160d, 0d, 0d, 384d, -120d, 0d, 0d, 0d, 1d, 1e-20);
			Assert.True(Matrix3x4.TryParse(lens.ToString(), out var read));
			for (var i = 0; i < 12; i++) Assert.Equal(lens[i / 4, i % 4], read[i / 4, i % 4]);
		}

		[Fact]
		public void ACellWhoseGetterThrowsLeavesNoTrackerBehind() {
			var graph = new ReactiveGraph();
			Assert.Throws<InvalidOperationException>(() => new DerivedCell<int>(() => throw new InvalidOperationException(), graph: graph));
			Assert.Empty(graph.TrackerStack);
		}
	}
}
