// Stand-in for the host SDK (VideoOS.Platform): which host program runs the plug-in.
namespace VideoOS.Platform
{
    public enum EnvironmentType
    {
        SmartClient,
        Administration
    }
}
