/*
 * A timed foot and toe contact sample; Upgrade copies its three floats and throws when given null.
 */
namespace Brilemex.Serialization {
	public sealed class FootContact {
		public float Time { get; set; }
		public float Foot { get; set; }
		public float Toes { get; set; }

		public static FootContact Upgrade(V46.FootContact old) {
			return new FootContact {
				Time = old.Time,
				Foot = old.Foot,
				Toes = old.Toes
			};
		}
	}
}
