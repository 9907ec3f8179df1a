namespace Brilemex {

	public static partial class ProjectDeserializer {
		/// <summary>
		/// Format version that WriteToFile writes at the head of a project file: the current model, one past V46.
		/// </summary>
		public const int DefaultCount = 47;
	}

}
