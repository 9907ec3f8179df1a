namespace Brilemex {

	public static partial class ProjectDeserializer {
		/// <summary>
		/// Shared default count used when reading saved projects; value unexplained here.
		/// </summary>
		public const int DefaultCount = 47;
	}

}
