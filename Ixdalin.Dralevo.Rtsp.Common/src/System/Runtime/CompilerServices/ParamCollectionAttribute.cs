using System.Diagnostics.CodeAnalysis;

#pragma warning disable S1144, S2094 // Unused private types or members should be removed; Classes should not be empty
namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates that a method will allow a variable number of arguments in its invocation.
/// </summary>
[ExcludeFromCodeCoverage]
[AttributeUsage(AttributeTargets.Parameter, Inherited = true, AllowMultiple = false)]
internal sealed class ParamCollectionAttribute : Attribute;
#pragma warning restore S1144, S2094
