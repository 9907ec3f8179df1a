/*
 * Exception type for the joined native error messages that NativeContext.GetErrors builds; its
 * constructors only pass through to System.Exception.
 */
using System;

namespace Brilemex
{
    public sealed class NativeContextException : System.Exception
    {
        public NativeContextException()
        {
        }
        
        public NativeContextException(string message) : base(message)
        {
        }

        public NativeContextException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
