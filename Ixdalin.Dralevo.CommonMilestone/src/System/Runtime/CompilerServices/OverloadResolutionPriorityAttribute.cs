namespace System.Runtime.CompilerServices;

using System.Diagnostics.CodeAnalysis;

#if !FEATURE_OVERLOAD_RESOLUTION_PRIORITY

/// <summary>
/// Indicates the priority of this member when overload resolution is ambiguous.
/// The default value is 0, allowing other members to easily be preferred and deprioritized.
/// Specified numbers can be positive or negative.
/// </summary>
/// <remarks>
/// Consider 2 overloads which differ only in their use of <c>params</c> but where neither should probably be
/// considered a better-match than the other and normal overload ambiguity rules still leave you in an
/// ambiguous state. Then, you might want to ensure a specific order of preference regardless.
/// Adding overload resolution priority allows you to do exactly that by explicitly specifying the order
/// in which they should be preferred.
/// </remarks>
/// <param name="priority">
/// The priority of this member where the default is 0.
/// Higher numbers are prioritized, lower numbers are deprioritized. Any number may be specified (positive or negative).
/// </param>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class OverloadResolutionPriorityAttribute(int priority) : Attribute
{
    public int Priority { get; } = priority;
}
#endif
