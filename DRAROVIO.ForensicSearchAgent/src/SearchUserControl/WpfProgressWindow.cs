using System;
using System.Collections.Generic;
using System.Windows;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl
{
    /// <summary>
    /// The window around the status popup: per-camera progress with cancel buttons.
    /// </summary>
    public class WpfProgressWindow : Window
    {
        private readonly StatusPopup statusPopup;

        public WpfProgressWindow(StatusPopup statusPopup)
        {
            this.statusPopup = statusPopup ?? throw new ArgumentNullException(nameof(statusPopup));
            Title = "Search progress";
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStyle = WindowStyle.ToolWindow;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Content = statusPopup;
            statusPopup.CloseEvent += EditControlCloseEvent;
        }

        public void Init(Dictionary<string, ProgressContainer> progressLookup) => statusPopup.Init(progressLookup);

        /// <summary>
        /// The popup raises its close event on a pool thread, so closing goes through the dispatcher.
        /// </summary>
        public void EditControlCloseEvent(object sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                statusPopup.CloseEvent -= EditControlCloseEvent;
                Close();
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(() => EditControlCloseEvent(sender, e)));
            }
        }
    }
}
