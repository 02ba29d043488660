/*
 * Accumulates errors in insertion order; Errors exposes a read-only view of the live list, so
 * later adds and clears show through it.
 */
namespace Ixdalin.Dralevo.PluginUpdateRecommender;

internal sealed class ErrorMessageCollector : IErrorMessageCollector
{
    private readonly List<Error> errors = new();

    public IReadOnlyList<Error> Errors => errors.AsReadOnly();

    public void AddError(Error error)
    {
        errors.Add(error);
    }

    public void ClearAllErrors()
    {
        errors.Clear();
    }
}
