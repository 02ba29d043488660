namespace Ixdalin.Dralevo.Common.Exceptions;

using System;

/// <summary>Argument checks for net48, which has no ArgumentNullException.ThrowIfNull.</summary>
public static class ArgumentNullHelper
{
    public static void ThrowIfNull(object? argument, string paramName)
    {
        if (argument is null)
        {
            throw new ArgumentNullException(paramName);
        }
    }
}
