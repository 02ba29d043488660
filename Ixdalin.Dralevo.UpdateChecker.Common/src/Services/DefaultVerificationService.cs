/*
 * Verifies installer files. Signature checks are delegated to a shared helper, and a stream's hash
 * is compared with an expected hex checksum. VerifyZipHash picks SHA-256, SHA-384 or SHA-512 from
 * the checksum's algorithm and hashes the stream from its current position. It returns false
 * rather than throwing for an unknown algorithm or malformed hex; only a null checksum throws.
 */
using Ixdalin.Dralevo.Common.AssemblyTools;
using Ixdalin.Dralevo.Common.Exceptions;
using Ixdalin.Dralevo.PluginUpdateRecommender;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Services;

/// <summary>
/// The Default service used to verify files.
/// </summary>
public class DefaultVerificationService : IVerificationService
{
    /// <inheritdoc />
    public bool VerifySignature(string fileName) => IxdalinFileSignatureCheck.VerifyFileSignature(fileName);

    /// <inheritdoc />.
    public bool VerifyZipHash(Stream stream, Checksum? checksum)
    {
        ArgumentNullHelper.ThrowIfNull(checksum, nameof(checksum));

        byte[] fileHash = Array.Empty<byte>();
        byte[] checksumHash;
        try
        {
            // Hashing reads from the current position to the end, so callers must rewind the
            // stream first.
            switch (checksum.Algorithm)
            {
                case HashAlgorithm.SHA256:
                    using (var sha256 = System.Security.Cryptography.SHA256.Create())
                    {
                        fileHash = sha256.ComputeHash(stream);
                    }

                    break;
                case HashAlgorithm.SHA384:
                    using (var sha384 = System.Security.Cryptography.SHA384.Create())
                    {
                        fileHash = sha384.ComputeHash(stream);
                    }

                    break;
                case HashAlgorithm.SHA512:
                    using (var sha512 = System.Security.Cryptography.SHA512.Create())
                    {
                        fileHash = sha512.ComputeHash(stream);
                    }

                    break;
                // An unknown algorithm leaves fileHash empty, and the length check below turns
                // that into false.
                default:
                    break;
            }

            // Odd-length input raises ArgumentException and non-hex characters raise
            // FormatException; both are caught and give false.
            checksumHash = ConvertChecksumStringToByteArray(checksum.Value);
        }
        catch (Exception e)
        when (e is ArgumentException || e is FormatException)
        {
            return false;
        }

        if (fileHash.Length == 0)
        {
            return false;
        }

        // The comparison is on bytes, so the hex case does not matter; a checksum of the wrong
        // length never matches.
        return fileHash.SequenceEqual(checksumHash);
    }

    /// <summary>
    /// Two characters make one byte, in either letter case, e.g. "0aFF" gives {0x0A, 0xFF}.
    /// </summary>
    private static byte[] ConvertChecksumStringToByteArray(string hex)
    {
        if (hex.Length % 2 != 0)
        {
            throw new ArgumentException("Hex string must have an even length.");
        }

        byte[] result = new byte[hex.Length / 2];
        for (int i = 0; i < hex.Length; i += 2)
        {
            result[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
        }

        return result;
    }
}
