namespace Ixdalin.Dralevo.Rtsp.Common.Attributes;

/// <summary>
/// The text that stands for a header property or an enum member on the wire.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public sealed class RtspPropertyNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
