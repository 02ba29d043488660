using System.Diagnostics.CodeAnalysis;

#pragma warning disable S1144, S2094 // Unused private types or members should be removed; Classes should not be empty
namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates the priority of an overload.
/// </summary>
[ExcludeFromCodeCoverage]
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
internal sealed class OverloadResolutionPriorityAttribute(int priority) : Attribute
{
    /// <summary>
    /// Gets the priority of the overload.
    /// </summary>
    public int Priority { get; } = priority;
}
#pragma warning restore S1144, S2094
