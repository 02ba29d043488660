using System;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

/// <summary>
/// Geographic position in radians; Elevation in metres.
/// </summary>
public record GeoReference(double Latitude, double Longitude, double Elevation);

/// <summary>
/// A recording server of the system, shown by Name and compared by Id.
/// </summary>
public class RecorderServerData
{
    public RecorderServerData(Guid id, string name)
    {
        this.Id = id;
        this.Name = name;
    }

    public Guid Id { get; }

    public string Name { get; }

    public override string ToString() => this.Name;
}

/// <summary>
/// One compared value of a camera: the file's (source) and the system's (destination).
/// </summary>
public class ItemDiff
{
    public string Name { get; set; } = string.Empty;

    public string? SourceValue { get; set; }

    public string? DestinationValue { get; set; }

    public bool IsEqual { get; set; }
}

/// <summary>
/// Progress of a long step: Value of Max done, a label, and the estimated time left.
/// </summary>
public record ProgressData(int Value, int Max, string Label, TimeSpan Eta);

/// <summary>
/// An error the system reported for one camera, with a text for the user.
/// </summary>
public class VmsError
{
    public VmsError(string message)
    {
        this.Message = message;
    }

    public string Message { get; }

    public override string ToString() => this.Message;
}
