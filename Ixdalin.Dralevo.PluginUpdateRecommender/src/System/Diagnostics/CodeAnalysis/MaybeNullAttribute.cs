/*
 * Internal MaybeNullAttribute, which nullable analysis matches by full name to allow null on the
 * marked targets.
 */
namespace System.Diagnostics.CodeAnalysis
{
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[AttributeUsage(
		AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue,
		Inherited = false)]
	internal sealed class MaybeNullAttribute : Attribute
	{ }
}
