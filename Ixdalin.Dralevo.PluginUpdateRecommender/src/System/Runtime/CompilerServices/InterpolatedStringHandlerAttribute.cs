/*
 * Internal InterpolatedStringHandlerAttribute, which the compiler matches by full name to let a
 * class or struct act as an interpolated string handler.
 */
using System;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class InterpolatedStringHandlerAttribute : Attribute
	{
		public InterpolatedStringHandlerAttribute()
		{
		}
	}
}
