/*
 * Internal NotNullAttribute, matched by full name so that nullable analysis treats the marked
 * output as non-null.
 */
namespace System.Diagnostics.CodeAnalysis
{
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[AttributeUsage(
		AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue,
		Inherited = false)]
	internal sealed class NotNullAttribute : Attribute
	{ }
}
