/*
 * Holds one const string, which the compiler copies into each place that references it.
 */
namespace SolreNia
{
    public class IxdalinBuildInfo
    {
        public const string BUILDDATEANDTIME = "04/06/2024 - 10:58:12,31";
    }
}
