/*
 * Reads HTTPS-related driver settings from a Milestone hardware configuration item. Every public
 * method starts from GetGeneralDriverSettings, and flags are derived by comparing string property
 * values with "Yes". GetHttpsSettings maps the two validation flags onto a certificate-check
 * object. GetHttpsAddress rewrites the hardware address to https with the configured port when
 * HTTPS is switched on.
 */
using System;
using System.Linq;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.Common.Exceptions;
using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;

public static class HardwareExtension
{
    // HardwareDriver and Hardware properties are already defined in Milestone
    private static class DriverProperties
    {
        public const string HttpSEnabled = "HttpSEnabled";
        public const string HttpSValidateCertificate = "HttpSValidateCertificate";
        public const string HttpSValidateHostname = "HttpSValidateHostname";
        public const string HttpSPort = "HttpSPort";
    }

    private const string PropertyEnabledValue = "Yes";

    public static ConfigurationApiProperties GetGeneralDriverSettings(this Hardware hw)
    {
        ArgumentNullHelper.ThrowIfNull(hw, nameof(hw));
        // Takes the first child of the first driver settings entry. First() throws
        // InvalidOperationException if either sequence is empty.
        return hw.HardwareDriverSettingsFolder.HardwareDriverSettings.First().HardwareDriverSettingsChildItems.First().Properties;
    }

    public static CertificateCheckSettings GetHttpsSettings(this Hardware hw)
    {
        ArgumentNullHelper.ThrowIfNull(hw, nameof(hw));

        var properties = hw.GetGeneralDriverSettings();
        // Uses an exact, case-sensitive comparison, so "yes" or any other value counts as
        // disabled.
        var validateCertificate = properties.GetValue(DriverProperties.HttpSValidateCertificate) == PropertyEnabledValue;
        var validateHostname = properties.GetValue(DriverProperties.HttpSValidateHostname) == PropertyEnabledValue;

        // The hostname flag drives only the common-name check. The certificate flag drives all
        // four other checks.
        return new CertificateCheckSettings
        {
            CheckCertificateCommonNameIsIncorrect = validateHostname,
            CheckCertificateExpired = validateCertificate,
            CheckClientCertificateContainsErrors = validateCertificate,
            CheckCertificateRevoked = validateCertificate,
            CheckCertificateIsInvalid = validateCertificate
        };
    }

    public static Uri GetHttpsAddress(this Hardware hw)
    {
        ArgumentNullHelper.ThrowIfNull(hw, nameof(hw));

        var properties = hw.GetGeneralDriverSettings();
        var address = hw.Address;

        var httpsSEnabled = properties.GetValue(DriverProperties.HttpSEnabled) == PropertyEnabledValue;
        if (!httpsSEnabled)
        {
            // When HTTPS is off, the stored address is returned unchanged. new Uri throws
            // UriFormatException if it is not an absolute URI.
            return new Uri(address);
        }

        var portString = properties.GetValue(DriverProperties.HttpSPort);
        // A missing or non-numeric port falls back to 443. For example, "8443" yields 8443 and
        // "abc" yields 443.
        var port = int.TryParse(portString, out var result) ? result : 443;

        var builder = new UriBuilder(address)
        {
            Scheme = Uri.UriSchemeHttps,
            Port = port
        };

        return builder.Uri;
    }
}
