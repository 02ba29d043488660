using System.Text;

namespace Ixdalin.Dralevo.Rtsp.Common.Random;

/// <summary>
/// Generates secure random strings/numbers.
/// </summary>
public static class RandomHelper
{
    /// <summary>
    /// 62 alphanumeric characters; GetString picks each character separately from this set.
    /// </summary>
    private const string AllowedStringChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

    /// <summary>
    /// Hex output is uppercase, unlike the lowercase hex the digest hashes produce.
    /// </summary>
    private const string AllowedHexStringChars = "0123456789ABCDEF";

    /// <summary>
    /// The secure random number generator.
    /// </summary>
    private static readonly System.Security.Cryptography.RandomNumberGenerator Rand =
        System.Security.Cryptography.RandomNumberGenerator.Create();

    /// <summary>
    /// Gets the cryptographically secure random string of the specified length
    /// </summary>
    /// <param name="length">
    /// The length
    /// </param>
    /// <returns>
    /// The secure random alphanumeric string.
    /// </returns>
    public static string GetString(int length)
    {
        return new string(
            Enumerable
                .Repeat(RandomHelper.AllowedStringChars, length)
                .Select(s => s[GetInt(s.Length)])
                .ToArray());
    }

    /// <summary>
    /// Gets the cryptographically secure random HEX string of the specified length
    /// </summary>
    /// <param name="length">
    /// The length
    /// </param>
    /// <returns>
    /// The secure random HEX string.
    /// </returns>
    public static string GetHexString(int length)
    {
        return new string(
            Enumerable
                .Repeat(RandomHelper.AllowedHexStringChars, length)
                .Select(s => s[GetInt(s.Length)])
                .ToArray());
    }

    /// <summary>
    /// Gets the cryptographically secure random double value between 0.0-1.0
    /// </summary>
    /// <returns>
    /// The secure random double between 0.0-1.0.
    /// </returns>
    public static double GetDouble()
    {
        // Eight bytes are drawn but only the first four are used.
        var bytes = new byte[8];
        RandomHelper.Rand.GetBytes(bytes);
        // Dividing by 2^32 keeps the result below 1.0, so GetInt(n) stays below n.
        return BitConverter.ToUInt32(bytes, 0) / 4294967296.0;
    }

    /// <summary>
    /// Gets the cryptographically secure random int value between 0 - int.MaxValue
    /// </summary>
    /// <param name="maxValue">
    /// The maximum value.
    /// </param>
    /// <returns>
    /// The secure randomized int.
    /// </returns>
    public static int GetInt(int maxValue = int.MaxValue) => (int)(RandomHelper.GetDouble() * maxValue);
}
