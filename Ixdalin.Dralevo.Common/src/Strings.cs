namespace Ixdalin.Dralevo.Common;

/// <summary>Texts that every plug-in shares.</summary>
public static class Strings
{
    /// <summary>The manufacturer every plug-in definition names; the update checker compares against it.</summary>
    public const string CompanyName = "Ixdalin Security Systems B.V.";
}
