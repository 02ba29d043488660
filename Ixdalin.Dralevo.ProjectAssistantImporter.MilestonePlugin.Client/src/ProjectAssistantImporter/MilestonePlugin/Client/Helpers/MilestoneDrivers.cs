using System.Collections.Generic;
using System.Linq;

using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Helpers
{
    internal static class MilestoneDrivers
    {
        /// <summary>
        /// Driver driverNumbers recorder for Ixdalin devices that have been registered in Install Driver update:<br/>
        /// Must not change! Must not conflict with driverNumber of dll driverNumbers recorder.
        /// </summary>
        public enum IxdalinDriverNumbers
        {
            //Install Driver <= CPP9:
            LegacyDriver_VideoJet_X20XF_E = 652,
            LegacyDriver_VideoJet_X40XF_E = 653,
            LegacyDriver_PTZ_Camera = 675,
            LegacyDriver_1_Channel_device = 676,
            LegacyDriver_2_Channel_device = 677,
            LegacyDriver_16_Channel_device = 696,
            LegacyDriver_3_Channel_device = 759,
            //Install Driver >= CPP13:
            CPP13OrNewer = 809
            //ATTENTION: Must be changed in remote connect discovery as well
        }

        /// <summary>
        /// Return the <see cref="IxdalinDriverNumbers"/> that could be used in the given device.<br/>
        /// Those could then be used to find the correct used driver and used channels of a hardware.
        /// Must not return an empty list.
        /// </summary>
        public static List<int> GetIxdalinDriverNumbersByDeviceCaps(DeviceCaps caps)
        {
            // The fallback list is every Ixdalin driver number registered on the first recording
            // server, so the caller can still match hardware when the capabilities can't narrow
            // the choice.
            var defaultList = GetIxdalinDriverNumbers().Keys.ToList();
            if (caps == null)
            {
                return defaultList;
            }

            var plusDriverPlatformTypes = new List<PlatformTypes>
            {
                PlatformTypes.PLUS,
                PlatformTypes.PLUSENC,
                PlatformTypes.PLUSSTAR,
                PlatformTypes.PLUSSTARENC
            };

            // PLUS platforms only ever map to the legacy drivers; the PTZ check comes before the
            // channel count, so a PTZ camera gets the PTZ driver whatever its channel count.
            if (plusDriverPlatformTypes.Contains(caps.PlatformType))
            {
                if (caps.IsPtz)
                {
                    return new List<int> { (int)IxdalinDriverNumbers.LegacyDriver_PTZ_Camera };
                }

                // Only 1, 2, 3 and 16 channels have a dedicated legacy driver; any other count,
                // including 0, falls back to the full list.
                switch (caps.NumberOfChannels)
                {
                    case 1:
                        return new List<int> { (int)IxdalinDriverNumbers.LegacyDriver_1_Channel_device };
                    case 2:
                        return new List<int> { (int)IxdalinDriverNumbers.LegacyDriver_2_Channel_device };
                    case 3:
                        return new List<int> { (int)IxdalinDriverNumbers.LegacyDriver_3_Channel_device };
                    case 16:
                        return new List<int> { (int)IxdalinDriverNumbers.LegacyDriver_16_Channel_device };
                    default:
                        return defaultList;
                }
            }

            // This relies on the numeric order of PlatformTypes: CPP9 and every later value map to
            // the single newer driver.
            if (caps.PlatformType >= PlatformTypes.CPP9)
            {
                return new List<int> { (int)IxdalinDriverNumbers.CPP13OrNewer };
            }

            return defaultList;
        }

        /// <summary>
        /// Filled once on first use and never refreshed, so drivers registered later are not seen
        /// until the process restarts.
        /// </summary>
        private static SortedDictionary<int, string> getIxdalinDriverNumbersCache;

        private static readonly object GetIxdalinDriverNumbersCacheLock = new object();

        public static SortedDictionary<int, string> GetIxdalinDriverNumbers()
        {
            // The lock ensures that only one caller queries the recording server when several
            // threads hit an empty cache at the same time.
            lock (GetIxdalinDriverNumbersCacheLock)
            {
                if (getIxdalinDriverNumbersCache != null)
                {
                    return getIxdalinDriverNumbersCache;
                }

                var DriversToLookFor = new SortedDictionary<int, string>();

                // First() throws if no recording server is configured, and in that case nothing is
                // cached.
                var hardwareDrivers = new RecordingServerFolder().RecordingServers
                    .First().HardwareDriverFolder.HardwareDrivers;

                foreach (var driver in hardwareDrivers)
                {
                    if (driver.GroupName == "Ixdalin")
                    {
                        // Add throws on a duplicate driver number, which would also leave the
                        // cache empty.
                        DriversToLookFor.Add(driver.Number, driver.Name);
                    }
                }

                getIxdalinDriverNumbersCache = DriversToLookFor;
                return DriversToLookFor;
            }
        }

    }
}
