using System;
using System.Linq;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers
{
    /// <summary>
    /// RCP+ requests and replies of the camera load, built on <see cref="CgiBuilder"/>.
    /// </summary>
    public static class RcpHelper
    {
        /// <summary>
        /// The query string of an RCP+ request (what follows '?' in <see cref="CgiBuilder.GetRelativeCgiUri"/>),
        /// which a driver command carries as its parameter.
        /// </summary>
        public static string GetCgiQueryString(uint tagCode, PayloadTypes payloadType, Direction direction, int numId)
        {
            Uri relativeUri = new CgiBuilder(checked((ushort)tagCode), payloadType, direction) { NumId = (uint)numId }.GetRelativeCgiUri();
            return relativeUri.ToString().Split('?')[1];
        }

        /// <summary>
        /// Reads the camera load from an RCP+ reply whose payload is a byte string of loads in
        /// percent: the number of CPUs, then the base, encoder and VCA load of each CPU, then the
        /// load of each SD card. Returns null when the reply holds no such byte string; an RCP+
        /// error reply throws <see cref="RcpErrorException"/>. No source gives the tag's layout:
        /// the order is that of <see cref="CameraLoadData"/> and <see cref="CpuLoadData"/>, the
        /// count and the percent scale are this project's own.
        /// </summary>
        public static CameraLoadData? ParseResponse(string response)
        {
            if (PayloadTypesExtension.GetCommandResult(response) is not byte[] { Length: > 0 } bytes || bytes.Length < 1 + (3 * bytes[0]))
            {
                return null;
            }

            int cpuCount = bytes[0];
            var cpuLoads = Enumerable.Range(0, cpuCount)
                .Select(cpu => new CpuLoadData(Fraction(bytes[1 + (3 * cpu)]), Fraction(bytes[2 + (3 * cpu)]), Fraction(bytes[3 + (3 * cpu)])))
                .ToList();
            var sdLoads = bytes.Skip(1 + (3 * cpuCount)).Select(Fraction).ToList();
            return new CameraLoadData(cpuLoads, sdLoads);
        }

        private static double Fraction(byte percent) => percent / 100.0;
    }
}
