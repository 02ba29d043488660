using System;

namespace System.Runtime.CompilerServices
{
	// Decorating a member with this attribute makes it required.
	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field,
		AllowMultiple = false, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class RequiredMemberAttribute : Attribute
	{
		/// <summary>
		/// The compiler emits this on types and members using the required keyword, such as
		/// Checksum's properties.
		/// </summary>
		public RequiredMemberAttribute() { }
	}
}
