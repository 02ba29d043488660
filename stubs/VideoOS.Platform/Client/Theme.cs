// Stand-in for the host SDK (VideoOS.Platform.Client): the Smart Client's current theme.
namespace VideoOS.Platform.Client
{
    public class Theme
    {
        public ThemeType ThemeType { get; set; } = ThemeType.Dark;
    }
}
