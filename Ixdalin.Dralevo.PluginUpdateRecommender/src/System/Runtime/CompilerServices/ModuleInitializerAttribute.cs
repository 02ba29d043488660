/*
 * Internal ModuleInitializerAttribute; the compiler calls each method marked with it from the
 * module initializer.
 */
using System;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
		public ModuleInitializerAttribute()
		{
		}
	}
}
