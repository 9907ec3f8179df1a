/*
 * Represents a ProtocolException subtype that callers can catch separately, with an optional
 * message and inner exception.
 */
using System;

namespace Brilemex.AnimationIO
{
    public class DccException : ProtocolException
    {
        public DccException()
        { }

        public DccException(string message) : base(message)
        { }

        public DccException(string message, Exception inner) : base(message, inner)
        { }
    }
}
