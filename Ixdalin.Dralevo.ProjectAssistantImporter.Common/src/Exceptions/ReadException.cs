using System;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Exceptions;

/// <summary>
/// The project file could not be read; the message is meant for the user.
/// </summary>
public class ReadException : Exception
{
    public ReadException(string message)
        : base(message)
    {
    }

    public ReadException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
