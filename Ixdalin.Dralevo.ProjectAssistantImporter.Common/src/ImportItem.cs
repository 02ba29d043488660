using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common;

/// <summary>
/// One row of the import grid. It pairs the planned camera with its match in the system, and its
/// action is kept consistent with State.
/// </summary>
public class ImportItem
{
    // Store the persisted Imported Action
    private ImportAction importAction;

    /// <summary>
    /// Source as defined in the PA.
    /// </summary>
    public required CameraData Source { get; set; }

    /// <summary>
    /// Destination from the system. Filled with values from the system when data matching.
    /// </summary>
    public CameraData? Destination { get; set; }

    /// <summary>
    /// State of the item, whether it is new, modified or existing.
    /// </summary>
    public DataItemState State { get; set; }

    /// <summary>
    /// Gets or sets the imported action.
    /// </summary>
    public ImportAction ImportAction
    {
        get => importAction;
        // The setter reads State only when the action is assigned. Set State first, because
        // changing State later does not re-check an action that is already stored.
        set
        {
            // A New item has nothing to override, so a request to Override becomes CreateNew.
            if (value == ImportAction.Override && State == DataItemState.New)
            {
                value = ImportAction.CreateNew;
            }

            // This check runs last, so an Invalid item ends up as Skip whatever action was asked
            // for, including the CreateNew set above.
            if (State == DataItemState.Invalid)
            {
                value = ImportAction.Skip;
            }

            importAction = value;
        }
    }

    /// <summary>
    /// Indicates whether a item has been selected for action.
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// Text that needs to be displayed when there is validation error.
    /// </summary>
    public string ErrorText { get; set; } = string.Empty;

    /// <summary>
    /// Holds the available recording servers for given PA server.
    /// </summary>
    public Collection<Guid> AvailableRecordingServer { get; } = new();

    /// <summary>
    /// Holds the Recording Servers that are faulty/missing.
    /// <remarks>
    /// <para>
    /// Key : Recording Server Id.
    /// </para>
    /// <para>
    /// Value : Error text.
    /// </para>
    /// </remarks>
    /// </summary>
    public Dictionary<Guid, string> FaultyRecordingServer { get; } = new();
}
