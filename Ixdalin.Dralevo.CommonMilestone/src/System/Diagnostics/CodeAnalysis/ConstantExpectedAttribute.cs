namespace System.Diagnostics.CodeAnalysis;

#if !FEATURE_CONSTANT_EXPECTED

/// <summary>
/// Indicates that the specified method parameter expects a constant.
/// </summary>
/// <remarks>
/// Use this attribute to indicate that a parameter value should be a constant.
/// </remarks>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class ConstantExpectedAttribute : Attribute
{
    /// <summary>
    /// Gets or sets the minimum bound (inclusive) of the expected constant.
    /// If null then there is no bound.
    /// </summary>
    public object? Min { get; set; }

    /// <summary>
    /// Gets or sets the maximum bound (inclusive) of the expected constant.
    /// If null then there is no bound.
    /// </summary>
    public object? Max { get; set; }
}
#endif
