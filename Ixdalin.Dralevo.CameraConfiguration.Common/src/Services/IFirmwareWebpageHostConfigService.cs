using System.Collections.ObjectModel;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Services;

/// <summary>
/// Gives the firmware web pages of a section, in navigation order.
/// </summary>
public interface IFirmwareWebpageHostConfigService
{
    ReadOnlyCollection<FirmwarePageSetup> GetFirmwarePageSetup(NavigationSection section);
}
