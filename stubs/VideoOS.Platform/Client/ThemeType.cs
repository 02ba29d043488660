// Stand-in for the host SDK (VideoOS.Platform.Client): the Smart Client's colour theme.
namespace VideoOS.Platform.Client
{
    public enum ThemeType
    {
        Dark,
        Light
    }
}
