/*
 * Four log severities, ordered from Trace 0 up to Warning 3.
 */
namespace Brilemex
{
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
    }
}
