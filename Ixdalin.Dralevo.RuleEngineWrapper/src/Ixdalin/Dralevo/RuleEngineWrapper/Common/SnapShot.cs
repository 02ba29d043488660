namespace Ixdalin.Dralevo.RuleEngineWrapper.Common
{
    /// <summary>
    /// A snapshot image of a detected object, as the metadata carries it.
    /// </summary>
    public struct SnapShot
    {
    }
}
