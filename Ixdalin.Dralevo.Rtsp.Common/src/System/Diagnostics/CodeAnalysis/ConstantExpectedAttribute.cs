using System.Diagnostics.CodeAnalysis;

#pragma warning disable S1144, S2094 // Unused private types or members should be removed; Classes should not be empty
namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// This can be applied to a parameter or field (the backing
/// field for properties) to indicate that it is expected that
/// the value is "usually" a constant in the final build. This
/// is used as an analysis tool only, and writes to this target
/// will not be examined - only reads. This is not intended to
/// be a hard limit, just an appropriately pragmatic indicator
/// that code that is likely intended to be optimised differently.
/// </summary>
[ExcludeFromCodeCoverage]
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ConstantExpectedAttribute : Attribute
{
    /// <summary>
    /// Gets or sets the minimum bound.
    /// </summary>
    public object? Min { get; set; }

    /// <summary>
    /// Gets or sets the maximum bound.
    /// </summary>
    public object? Max { get; set; }
}
#pragma warning restore S1144, S2094
