/*
 * Code-behind for a user control whose layout is defined in XAML and is loaded by
 * InitializeComponent when the control is constructed.
 */
using System.Windows.Controls;

using DRAROVIO.ForensicSearchAgent.SearchAgent;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl
{
    public partial class ProgressItem : UserControl
    {
        public ProgressItem()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
