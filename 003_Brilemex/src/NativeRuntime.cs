using System;

namespace Brilemex
{
    /// <summary>
    /// The names the engine's callers use for its default context: the runtime handle passed to
    /// every call, and the errors it collected when a call reports failure.
    /// </summary>
    public static class NativeRuntime
    {
        public static NativeContext Instance => NativeContext.Default;

        public static NativeContext ErrorRead => NativeContext.Default;
    }
}
