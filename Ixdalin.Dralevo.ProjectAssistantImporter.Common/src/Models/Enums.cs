namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

/// <summary>
/// Outcome of matching one camera of the project file against the system.
/// </summary>
public enum DataItemState
{
    /// <summary>The MAC address is not in the system.</summary>
    New,

    /// <summary>The file's data cannot be imported (its IP is no valid host name).</summary>
    Invalid,

    /// <summary>The MAC address is in the system and some of the file's values differ from it.</summary>
    Correct,

    /// <summary>The MAC address is in the system with the same values as the file: nothing to import.</summary>
    Duplicate,

    /// <summary>Validation or import of the item failed; ImportItem.ErrorText tells why.</summary>
    Error,
}

/// <summary>
/// What the import does with an item. CreateNew on a device already in the system recreates it
/// (deleted, then added: its recorded data is lost); Override updates it in place.
/// </summary>
public enum ImportAction
{
    None,
    Skip,
    CreateNew,
    Override,
}

/// <summary>
/// Kind of device named in the project file.
/// </summary>
public enum DeviceTypes
{
    Unknown,
    Camera,
    Encoder,
}

/// <summary>
/// Firmware platform of a device. The order matters: every value from CPP9 on uses the newer driver.
/// </summary>
public enum PlatformTypes
{
    Unknown,
    PLUS,
    PLUSENC,
    PLUSSTAR,
    PLUSSTARENC,
    CPP9,
    CPP13,
}
