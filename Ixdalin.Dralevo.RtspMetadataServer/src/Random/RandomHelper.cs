/*
 * Produces random values from one shared cryptographic generator: GetDouble yields a fraction in
 * [0, 1), GetInt scales it to an index, and the string methods pick each character from a fixed
 * alphabet by that index.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace Ixdalin.Dralevo.RtspMetadataServer.Random
{
    public static class RandomHelper
    {
        private const string AllowedStringChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const string AllowedHexStringChars = "0123456789ABCDEF";

        public static string GetString(int length) => new string(Enumerable.Repeat(AllowedStringChars, length).Select((string s) => s[GetInt(s.Length)]).ToArray());

        public static string GetHexString(int length) => new string(Enumerable.Repeat(AllowedHexStringChars, length).Select((string s) => s[GetInt(s.Length)]).ToArray());

        private static readonly RandomNumberGenerator Rand = RandomNumberGenerator.Create();

        public static double GetDouble()
        {
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
            byte[] randomBytes = new byte[8];
            Rand.GetBytes(randomBytes);
            // Only the first four bytes are read; dividing by 2^32 keeps the result below 1.
            return BitConverter.ToUInt32(randomBytes, 0) / 4294967296.0;
#pragma warning restore HAA0601 // Value type to reference type conversion causing boxing allocation
        }

        /// <summary>
        /// Truncation gives 0 to maxValue - 1; for 62, a fraction of 0.5 gives index 31.
        /// </summary>
        public static int GetInt(int maxValue = int.MaxValue) => (int)(GetDouble() * maxValue);
    }
}
