/*
 * Builds the list of firmware web pages offered under one navigation section. GetFirmwarePageSetup
 * makes a new list on each call, lets a static helper fill it for the requested section, logs how
 * many entries it holds and returns it read-only. Each entry carries its section, a fixed page
 * identifier, a display name taken from Strings, the user right it requires and a page path. Only
 * Hardware and Video produce entries; any other section gives an empty collection. The class holds
 * no state besides the logger.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Translation;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Services;

/// <summary>
/// Service for setting up custom firmware configuration pages.
/// </summary>
public sealed class DefaultFirmwareWebpageConfigService : IFirmwareWebpageHostConfigService
{
    /// <summary>
    /// Initializes the <see cref="DefaultFirmwareWebpageConfigService" />.
    /// </summary>
    /// <param name="logger">Logger</param>
    public DefaultFirmwareWebpageConfigService(
        ILogger<DefaultFirmwareWebpageConfigService> logger)
    {
        // The logger is stored as passed and is only used to record how many entries a call
        // produced.
        _logger = logger;
    }

    private readonly ILogger<DefaultFirmwareWebpageConfigService> _logger;

    /// <inheritDoc />
    public ReadOnlyCollection<FirmwarePageSetup> GetFirmwarePageSetup(NavigationSection section)
    {
        // A new list is made on every call, so separate callers never share or change each other's
        // results.
        var specificList = new List<FirmwarePageSetup>();

        // There is no default branch: any section other than Hardware or Video, including an
        // undefined enum value, adds nothing, and the method still logs and returns an empty
        // collection.
        switch (section)
        {
            case NavigationSection.Hardware:
                // Hardware Pages
                AddHardwareSection(specificList);
                break;
            case NavigationSection.Video:
                AddVideoSection(specificList);
                break;
        }

        // The count follows the section, for example 7 for Video, 5 for Hardware and 0 for any
        // other value.
        _logger.LogInformation("Created navigation list with {ListEntries} entries.", specificList.Count);
        // The wrapper is built over the local list, and that list is not kept anywhere else, so
        // callers cannot add to or remove from the result.
        return new ReadOnlyCollection<FirmwarePageSetup>(specificList);
    }

    /// <summary>
    /// Appends seven video entries in the order of these calls, which is the order callers receive.
    /// Every one requires AllowVideoConfig and points into singlepage.htm, with the fragment after
    /// '#' selecting the page.
    /// </summary>
    private static void AddVideoSection(List<FirmwarePageSetup> specificList)
    {
        // Video Pages
        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "DisplayStamping",
                Strings.FwWebpage_PageName_Video_DisplayStamping,
                UserRights.AllowVideoConfig,
                "singlepage.htm#display_stamping"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "SceneModeSelect",
                Strings.FwWebpage_PageName_Video_SceneModeSelect,
                UserRights.AllowVideoConfig,
                "singlepage.htm#scene_mode_select"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "SceneModeScheduler",
                Strings.FwWebpage_PageName_Video_SceneModeScheduler,
                UserRights.AllowVideoConfig,
                "singlepage.htm#scene_mode_scheduler"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "StreamSettings",
                Strings.FwWebpage_PageName_Video_StreamSettings,
                UserRights.AllowVideoConfig,
                "singlepage.htm#page_streams"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "AdvancedEncoderSettings",
                Strings.FwWebpage_PageName_Video_AdvancedEncoderSettings,
                UserRights.AllowVideoConfig,
                "singlepage.htm#encoder_profile"));

        // Shares singlepage.htm with the other video entries; only the fragment differs.
        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "EncoderStatistics",
                Strings.FwWebpage_PageName_Video_EncoderStatistics,
                UserRights.AllowVideoConfig,
                "singlepage.htm#page_livestatistics"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Video,
                "PrivacyMask",
                Strings.FwWebpage_PageName_Video_PrivacyMasking,
                UserRights.AllowVideoConfig,
                "singlepage.htm#page_privacymask"));
    }

    /// <summary>
    /// Appends five hardware entries, each requiring AllowHardwareConfig. The lens wizard is the
    /// only entry in either section that uses its own file, backfocus.htm, with no fragment.
    /// </summary>
    private static void AddHardwareSection(List<FirmwarePageSetup> specificList)
    {
        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Hardware,
                "LensWizard",
                Strings.FwWebpage_PageName_Hardware_LensWizard,
                UserRights.AllowHardwareConfig,
                "backfocus.htm"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Hardware,
                "Position",
                Strings.FwWebpage_PageName_Hardware_Position,
                UserRights.AllowHardwareConfig,
                "singlepage.htm#page_calibration"));

        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Hardware,
                "NetworkServices",
                Strings.FwWebpage_PageName_Hardware_NetworkServices,
                UserRights.AllowHardwareConfig,
                "singlepage.htm#page_netservices"));

        // The identifier here is "Overview", and its fragment is system_overview.
        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Hardware,
                "Overview",
                Strings.FwWebpage_PageName_Hardware_Overview,
                UserRights.AllowHardwareConfig,
                "singlepage.htm#system_overview"));

        // Last in this section, so it is the final entry a Hardware request returns.
        specificList.Add(
            new FirmwarePageSetup(
                NavigationSection.Hardware,
                "Licenses",
                Strings.FwWebpage_PageName_Hardware_Licenses,
                UserRights.AllowHardwareConfig,
                "singlepage.htm#licenses"));
    }
}
