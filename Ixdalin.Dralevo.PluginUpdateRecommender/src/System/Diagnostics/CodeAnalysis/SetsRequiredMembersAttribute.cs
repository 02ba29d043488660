using System;

namespace System.Diagnostics.CodeAnalysis
{
	// Decorating a constructor with this attribute indicates that it sets all required members.

	[AttributeUsage(
		AttributeTargets.Constructor,
		AllowMultiple = false, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class SetsRequiredMembersAttribute : Attribute
	{
		/// <summary>
		/// Lets object creation through the marked constructor skip setting required members
		/// without a compile error.
		/// </summary>
		public SetsRequiredMembersAttribute() { }
	}
}
