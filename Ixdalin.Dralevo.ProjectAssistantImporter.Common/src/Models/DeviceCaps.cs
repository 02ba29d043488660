/*
 * Records a device's type, platform, pan-tilt-zoom support and channel count.
 */
namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

public record DeviceCaps(DeviceTypes DeviceType, PlatformTypes PlatformType, bool IsPtz, int NumberOfChannels);
