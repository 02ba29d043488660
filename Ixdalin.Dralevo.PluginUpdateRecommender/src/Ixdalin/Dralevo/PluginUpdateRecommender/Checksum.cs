using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;


namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
	/// <summary>
	/// Represents the checksum of the installer package.
	/// </summary>
	/// <remarks>
	/// The property order define how the objects will be serialized, so do not rearrange it. Else, the SCF could not parse the file.
	/// </remarks>
	public class Checksum
	{
		/// <summary>
		/// The hash algorithm used to determine the checksum.
		/// </summary>
		public required HashAlgorithm Algorithm { get; set; }


		/// <summary>
		/// The checksum.
		/// </summary>
		public required string Value { get; set; }

		/// <summary>
		/// Two checksums match when the algorithm is equal and the hex value matches regardless of
		/// letter case.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Checksum other)
			{
				return Algorithm == other.Algorithm && Value.Equals(other.Value, StringComparison.OrdinalIgnoreCase);
			}

			return false;
		}

		public override int GetHashCode() => HashCode.Combine(Algorithm, StringComparer.OrdinalIgnoreCase.GetHashCode(Value));
	}


	/// <summary>
	/// Reads and validates checksums from JSON.
	/// </summary>
	internal sealed class ChecksumConverter : JsonConverter<Checksum>
    {
		public override void Write(Utf8JsonWriter writer, Checksum value, JsonSerializerOptions options)
		{
			throw new NotImplementedException("Serialization of 'Checksum' not implemented!");
		}

        public override Checksum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var json = string.Empty;

            // The whole element is buffered so the reader always advances past it, even when
            // parsing later fails.
            using (var jsonDocument = JsonDocument.ParseValue(ref reader))
            {
                json = jsonDocument.RootElement.GetRawText();
            }

            // Group 1 and group 2 are the first two quoted strings in the raw JSON; anything else
            // throws.
            var match = Regex.Match(json, @"[^""]+""([^""]+)""[^""]+""([^""]+)""");
            if (!match.Success)
            {
				throw new JsonException("Could not find a valid checksum during deserialization!");
			}

            // Uppercasing lets lowercase algorithm names match the enum member names.
            string algorithmStr = match.Groups[1].Value.ToUpperInvariant();
            if (!Enum.IsDefined(typeof(HashAlgorithm), algorithmStr))
            {
                throw new JsonException("Encountered an illegal hash algorithm during deserialization!");
			}

            string value = match.Groups[2].Value;
            // The value must be non-empty and hex only, so an empty string is rejected.
            if (!Regex.IsMatch(value, @"^[0-9a-fA-F]+$", RegexOptions.Compiled))
            {
                throw new JsonException("Encountered an illegal hash value during deserialization!");
			}

            // Enum.Parse cannot fail here because IsDefined already accepted the same string.
            return new Checksum()
            {
                Algorithm = (HashAlgorithm)Enum.Parse(typeof(HashAlgorithm), algorithmStr),
                Value = value
            };
        }
    }
}
