/*
 * Hosts a VCDSearchFilterEditControl in a window placed at the given screen position and sized to
 * the control's height. Init gives the control its filter value and scope before calling the
 * control's Init. The control's CloseEvent closes the window, and closing the window closes the
 * control.
 */
using System;
using System.Windows;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl
{
    /// <summary>
    /// The window that holds the search configuration control, opened from the inline filter.
    /// </summary>
    public class WpfSearchConfigWindow : Window
    {
        private readonly VCDSearchFilterEditControl editControl;

        public WpfSearchConfigWindow(VCDSearchFilterEditControl editControl, double top, double left)
        {
            this.editControl = editControl ?? throw new ArgumentNullException(nameof(editControl));
            Title = PluginDefinition.StaticName;
            Top = top;
            Left = left;
            Width = 420;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Content = editControl;
            editControl.CloseEvent += (sender, e) => EditControlCloseEvent();
            Closed += (sender, e) => editControl.Close();
        }

        public void Init(FilterValueBase filterValue, SearchScope searchScope)
        {
            editControl.FilterValue = filterValue;
            editControl.SearchScope = searchScope;
            editControl.Init();
        }

        public void EditControlCloseEvent()
        {
            if (Dispatcher.CheckAccess())
            {
                Close();
            }
            else
            {
                // From a thread other than the window's own, Close runs on the window's dispatcher
                // and the caller waits for it.
                Dispatcher.Invoke(Close);
            }
        }
    }
}
