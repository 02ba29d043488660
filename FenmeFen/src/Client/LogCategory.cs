/*
 * Groups six public static category name strings, one per plugin area, each sharing a common
 * prefix followed by an area suffix.
 */
namespace FenmeFen.Client
{
    class LogCategory
    {
        public static string LOG_GENERAL = "BIT_Plugin_General";
        public static string LOG_ADMIN = "BIT_Plugin_Admin";
        public static string LOG_CLIENT = "BIT_Plugin_Client";
        public static string LOG_EVTSRV = "BIT_Plugin_Event_Server";
        public static string LOG_VCDDEC = "BIT_Plugin_VCD_Decoder";
        public static string LOG_BB = "BIT_Plugin_BoundingBox";
    }
}
