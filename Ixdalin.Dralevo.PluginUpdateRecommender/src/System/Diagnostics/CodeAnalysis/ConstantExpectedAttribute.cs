/*
 * Internal ConstantExpectedAttribute for parameters, which analyzers match by full name, with
 * optional Min and Max bounds.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class ConstantExpectedAttribute : Attribute
	{
		public object? Min { get; set; }
		public object? Max { get; set; }
	}
}
