namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    /// <summary>
    /// Represents a possible error that occurred in the <see cref="Client"/> class.
    /// </summary>
    public readonly record struct Error(ErrorCode ErrorCode, string AdditionalInfo);
}
