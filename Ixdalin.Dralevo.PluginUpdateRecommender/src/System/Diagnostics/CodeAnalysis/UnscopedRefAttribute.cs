namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>Specifies that a ref or out parameter, or a ref-returning member, is not scoped.</summary>
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	[AttributeUsage(
		AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Parameter,
		AllowMultiple = false, Inherited = false)]
	internal sealed class UnscopedRefAttribute : Attribute
	{
		/// <summary>
		/// Lets the marked ref escape its usual scope, needed for returning refs to struct fields.
		/// </summary>
		public UnscopedRefAttribute() { }
	}
}
