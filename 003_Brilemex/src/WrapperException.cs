/*
 * Declares a sealed exception that only passes a message, and optionally an inner exception, to
 * the base Exception.
 */
using System;

namespace Brilemex
{
    public sealed class WrapperException : Exception
    {
        public WrapperException(string message) : base(message)
        {
        }

        public WrapperException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
