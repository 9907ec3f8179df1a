// Stand-in for the SimpleFileBrowser package: the program imports its namespace and calls nothing in it.
namespace SimpleFileBrowser
{
}
