/*
 * Derives from ProtocolException, so the ProtocolException catches in ClipFilter also handle it;
 * each constructor only forwards its arguments.
 */
using System;

namespace Brilemex.AnimationIO
{
    public class ConnectionFatalException : ProtocolException
    {
        public ConnectionFatalException()
        {
        }

        public ConnectionFatalException(string message) : base(message)
        {
        }

        public ConnectionFatalException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
