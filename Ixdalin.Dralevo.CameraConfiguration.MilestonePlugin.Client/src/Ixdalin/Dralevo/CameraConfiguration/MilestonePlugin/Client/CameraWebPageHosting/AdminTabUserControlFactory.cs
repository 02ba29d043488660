/*
 * Builds the admin tab control for a management-client item, handing it this scope's logger,
 * credential service and web view host together with the firmware page setup for the item's
 * section. The section comes from the item's kind through ItemKindToSection, which
 * BasePlugin.IsVisible also calls, so visibility and the built control use the same lookup.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting;

using System;
using System.Collections.Generic;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

internal sealed class AdminTabUserControlFactory(
    ILogger<AdminTabUserControl> logger,
    ICredentialService credentialService,
    IFirmwareWebpageHostConfigService firmwareWebpageHostConfigService,
    WebViewHostViewModel webViewHost)
{
    public AdminTabUserControl CreateUserControl(Item associatedItem)
    {
        // The page setup is fetched on each call, so a control built for a microphone item gets
        // the AudioIn pages.
        return new AdminTabUserControl(
            logger,
            credentialService,
            associatedItem,
            webViewHost,
            firmwareWebpageHostConfigService.GetFirmwarePageSetup(ItemKindToSection(associatedItem)));
    }

    public static NavigationSection ItemKindToSection(Item associatedItem)
    {
        Dictionary<Guid, NavigationSection> itemKindToSectionMapping = new()
        {
            { Kind.Hardware, NavigationSection.Hardware },
            { Kind.Camera, NavigationSection.Video },
            { Kind.Metadata, NavigationSection.Metadata },
            { Kind.Microphone, NavigationSection.AudioIn },
            { Kind.Speaker, NavigationSection.AudioOut },
        };

        // Any kind outside the five mapped ones yields NavigationSection.None; for example,
        // Kind.Speaker maps to AudioOut, and any other kind gives None.
        return !itemKindToSectionMapping.TryGetValue(associatedItem.FQID.Kind, out NavigationSection section) ?
            NavigationSection.None :
            section;
    }
}
