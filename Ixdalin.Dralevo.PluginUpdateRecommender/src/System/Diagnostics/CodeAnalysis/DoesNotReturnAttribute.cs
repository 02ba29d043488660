/*
 * Internal DoesNotReturnAttribute for methods, which nullable analysis recognizes by full name.
 */
namespace System.Diagnostics.CodeAnalysis
{
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class DoesNotReturnAttribute : Attribute
	{ }
}
