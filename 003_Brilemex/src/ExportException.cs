/*
 * Exception type for export failures with the usual constructor set; the private serialization
 * constructor lets the runtime rebuild it during deserialization.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class ExportException : Exception
    {
        public ExportException() { }
        public ExportException(string message) : base(message) { }
        public ExportException(string message, Exception innerException) : base(message, innerException) { }
        private ExportException([NotNull] global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

}
