// Stand-in for the devices on the recording servers' network (no part of the host SDK): what a
// hardware scan or add of the stand-in reaches at an address. A test lists them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform
{
    public class NetworkDevice
    {
        public static List<NetworkDevice> All { get; } = new List<NetworkDevice>();

        public string Address { get; set; }
        public string MacAddress { get; set; }
        /// <summary>Number of the recorder's driver that talks to it.</summary>
        public int DriverNumber { get; set; }
        public string UserName { get; set; }
        /// <summary>Null: it still has its default credentials.</summary>
        public string Password { get; set; }
        public int Channels { get; set; } = 1;
        /// <summary>How long it takes to answer a scan.</summary>
        public TimeSpan ResponseTime { get; set; }
        /// <summary>The recording servers that reach it; empty: all.</summary>
        public List<Guid> RecordingServers { get; } = new List<Guid>();

        internal static NetworkDevice Find(string address, Guid recorderId)
        {
            lock (All)
            {
                return All.FirstOrDefault(d => d.Address == address && (d.RecordingServers.Count == 0 || d.RecordingServers.Contains(recorderId)));
            }
        }

        internal bool Accepts(string userName, string password, bool useDefaultCredentials)
        {
            return useDefaultCredentials ? Password == null : userName == UserName && password == Password;
        }
    }
}
