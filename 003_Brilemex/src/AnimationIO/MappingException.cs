/*
 * Plain Exception subclass whose three constructors each forward to the base.
 */
using System;

namespace Brilemex.AnimationIO
{
	public class MappingException : Exception
	{
		public MappingException()
		{
		}

		public MappingException(string message) : base(message)
		{
		}

		public MappingException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
