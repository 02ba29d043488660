/*
 * Code-behind for a popup that lists search progress entries and passes cancel and close clicks on
 * to subscribers. Init must be called after construction. It adds each ProgressContainer in the
 * given dictionary to the list box. When the dictionary is empty, it hides the list, disables
 * cancel-all and shows a hint instead. A cancel click raises CancelRequest with one search id, or
 * Guid.Empty for all searches, and then raises CloseEvent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Controls;

using System.Windows.Threading;

using DRAROVIO.ForensicSearchAgent.SearchAgent;
using DRAROVIO.ForensicSearchAgent.Core;
using System.Windows.Forms.Integration;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl
{
    public partial class StatusPopup : UserControl
    {
        #region Event Handling
        public event EventHandler<CancelSearchEventArgs> CancelRequest;
        public event EventHandler CloseEvent;
        #endregion

        #region Private Members
        /// <summary>
        /// Init stores the caller's dictionary reference here rather than copying it.
        /// </summary>
        Dictionary<string, ProgressContainer> progressLookup;
        #endregion

        #region UI Lifetime

        public StatusPopup()
        {
            InitializeComponent();
        }

        #endregion

        #region Instance Methods

        internal void Init(Dictionary<string, ProgressContainer> progressLookup)
        {
            this.progressLookup = progressLookup;

            foreach (ProgressContainer container in this.progressLookup.Values)
            {
                _lbProgress.Items.Add(container);
            }

            if (_lbProgress.Items.Count == 0)
            {
                _lbProgress.Visibility = Visibility.Collapsed;
                _cancelAllButton.IsEnabled = false;
                _lblHeader2.Content = "Configure a search to enable this Info window.";
            }
        }

        #endregion

        #region UI Callbacks

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Button button = (sender as Button);

            if (button == null)
                return;

            // The cancel-all button is recognised by its XAML name. Each per-item button carries
            // its search Guid as ToolTip text, and Guid.Parse throws if that text is not a Guid.
            if (button.Name == "_cancelAllButton")
                this.CancelRequest?.Invoke(this, new CancelSearchEventArgs(Guid.Empty));
            else
                this.CancelRequest?.Invoke(this, new CancelSearchEventArgs(Guid.Parse(button.ToolTip.ToString())));

            // BeginInvoke starts the close handlers asynchronously, so this method does not wait
            // for them to finish.
            CloseEvent?.BeginInvoke(this, new EventArgs(), null, null);
        }

        private void OnExitButtonClick(object sender, RoutedEventArgs e)
        {
            // The event is marked handled only when this button itself raised it, so clicks
            // bubbling up from child elements keep routing.
            if(e.Source.Equals(sender))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }

            this.CloseEvent?.BeginInvoke(this, new EventArgs(), null, null);
        }

        #endregion
    }

}
