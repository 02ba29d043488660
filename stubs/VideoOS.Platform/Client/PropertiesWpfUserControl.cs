// Stand-in for the host SDK (VideoOS.Platform.Client): the WPF properties panel of a view item,
// shown in Setup mode; the host calls Init after showing it and Close when leaving it. The panel's
// XAML root: the stand-in holds the panel's content (its controls are WPF), but is no WPF type
// itself, so that a view item manager, whose GeneratePropertiesWpfUserControl names this type, still
// loads where WPF is missing (Mono).
namespace VideoOS.Platform.Client
{
    [System.Windows.Markup.ContentProperty(nameof(Content))]
    public class PropertiesWpfUserControl
    {
        public object Content { get; set; }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }
    }
}
