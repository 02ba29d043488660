using System;
using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
	/// <summary>Indicates that the specified parameter requires a variable location as an argument.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class RequiresLocationAttribute : Attribute
	{
		/// <summary>
		/// Declared locally so ref readonly parameters compile on .NET Framework, whose base
		/// library lacks this attribute.
		/// </summary>
		public RequiresLocationAttribute() { }
	}
}
