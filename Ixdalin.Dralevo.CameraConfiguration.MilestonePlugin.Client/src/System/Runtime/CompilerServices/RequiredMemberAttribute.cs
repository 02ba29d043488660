/*
 * Marks members declared required, and the types that hold them. Every creation must then set
 * those members unless a SetsRequiredMembers constructor is used.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = false,
        Inherited = false
    )]
    [ExcludeFromCodeCoverage]
    internal sealed class RequiredMemberAttribute : Attribute
    {
        // Empty
    }
}
