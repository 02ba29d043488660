namespace Ixdalin.Dralevo.CameraConfiguration.Common.Models;

/// <summary>
/// Which server certificate errors stop a navigation; an error whose check is off is allowed.
/// </summary>
public sealed class CertificateCheckSettings
{
    public bool CheckCertificateCommonNameIsIncorrect { get; set; }

    public bool CheckCertificateExpired { get; set; }

    public bool CheckCertificateIsInvalid { get; set; }

    public bool CheckCertificateRevoked { get; set; }

    public bool CheckClientCertificateContainsErrors { get; set; }
}
