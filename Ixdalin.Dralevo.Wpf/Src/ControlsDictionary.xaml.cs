using System.Windows;

namespace Ixdalin.Dralevo.Wpf;

/// <summary>
/// The shared control styles; merge it after a <see cref="ThemesDictionary"/>.
/// </summary>
public partial class ControlsDictionary : ResourceDictionary
{
    public ControlsDictionary()
    {
        this.InitializeComponent();
    }
}
