// Stand-in for the SimpleFileBrowser package: the program imports its namespace and calls nothing in it.
namespace SimpleFileBrowser
{
	// A namespace exists in an assembly only through a type in it.
	internal static class FileBrowserNamespace
	{
	}
}
