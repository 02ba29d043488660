/*
 * Internal OverloadResolutionPriorityAttribute; among applicable overloads the compiler prefers
 * the one with the higher Priority, and members without it count as zero.
 */
using System;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
		AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property,
		AllowMultiple = false, Inherited = false)]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class OverloadResolutionPriorityAttribute : Attribute
	{
		public OverloadResolutionPriorityAttribute(int priority)
		{
			Priority = priority;
		}

		public int Priority { get; }
	}
}
