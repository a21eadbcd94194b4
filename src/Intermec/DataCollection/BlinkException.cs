/*
 * Declares an exception type whose three constructors pass their arguments unchanged to the base
 * Exception constructors.
 */
using System;

namespace Intermec.DataCollection
{
	public class BlinkException : Exception
	{
		public BlinkException():base()
		{
		}

		public BlinkException(string e):base(e)
		{
		}

		public BlinkException(string e,Exception inner):base(e,inner)
		{
		}
	}
}
