// Stand-in for the host SDK (VideoOS.Platform.Client): the Smart Client's current theme.
namespace VideoOS.Platform.Client
{
    public class Theme
    {
        public ThemeType ThemeType { get; set; } = ThemeType.Dark;

        public System.Drawing.Color BackgroundColor => ThemeType == ThemeType.Dark ? System.Drawing.Color.FromArgb(38, 38, 38) : System.Drawing.Color.White;
        public System.Drawing.Color TextColor => ThemeType == ThemeType.Dark ? System.Drawing.Color.White : System.Drawing.Color.Black;
    }
}
