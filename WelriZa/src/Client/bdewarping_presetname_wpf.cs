/*
 * Inline name-and-confirm panel that the properties control uses both to save and to clear
 * presets. Setup fills the caption, the text box and the two button labels, and resets Accepted.
 * Either button then raises ClosedEvent with the accepted flag and a name. The caller reads
 * IsSaveDialog to choose between saving and clearing.
 */
using System;

using System.Windows;
 using System.Windows.Controls;

namespace WelriZa.Client
{
    /// <summary>
    /// Interaction logic for BDewarping_PresetName_WPF.xaml
    /// </summary>
    public partial class BDewarping_PresetName_WPF : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised by both buttons. Subscribers receive whether the user accepted and which name
        /// applies.
        /// </summary>
        public event Action<bool, string> ClosedEvent;
        #endregion Public Events

        #region Public Properties

        public bool Accepted { get; set; }

        public string PresetName { get; set; }
        public bool IsSaveDialog { get; set; }
        #endregion Public Properties

        #region Public Constructors

        public BDewarping_PresetName_WPF()
        {
            Accepted = false;

            InitializeComponent();
        }
        #endregion Public Constructors

        #region Public Methods

        public void Setup(string caption, string presetName, string cancelBtn, string acceptBtn, bool saving)
        {
            PresetName = presetName;
            IsSaveDialog = saving;
            Accepted = false;
            _lblTitle.Content = caption;
            _tbPreset.Text = presetName;
            _btnClear.Content = cancelBtn;
            _btnSave.Content = acceptBtn;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Cancel reports the name that was given to Setup, not any edits made in the text box.
        /// </summary>
        private void _btnCancelClick(object sender, RoutedEventArgs e)
        {
            Accepted = false;
            ClosedEvent?.Invoke(Accepted, PresetName);
        }

        private void _btnSaveClick(object sender, RoutedEventArgs e)
        {
            // Only accepting copies the typed text into PresetName, so the caller receives the
            // edited name.
            PresetName = _tbPreset.Text;
            Accepted = true;
            ClosedEvent?.Invoke(Accepted, PresetName);
        }
        #endregion Private Methods
    }
}
