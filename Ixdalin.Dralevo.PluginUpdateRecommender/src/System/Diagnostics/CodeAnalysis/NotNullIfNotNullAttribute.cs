/*
 * Internal NotNullIfNotNullAttribute; nullable analysis treats the marked value as non-null when
 * the parameter named ParameterName is non-null, and several may be applied.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
	[AttributeUsage(
		AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue,
		AllowMultiple = true, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class NotNullIfNotNullAttribute : Attribute
	{
		public NotNullIfNotNullAttribute(string parameterName) => ParameterName = parameterName;
		public string ParameterName { get; }
	}
}
