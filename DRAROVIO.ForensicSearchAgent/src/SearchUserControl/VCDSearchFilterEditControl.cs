/*
 * Builds a WPF panel of camera check boxes, a rule-script text box and a Search button. Init fills
 * the panel from the filter value: one check box per available camera, sorted by name and ticked
 * when that camera is in the search queue. It also fills the script from the stored rule
 * configuration, or from a default script. Search passes the ticked cameras and the script, turned
 * into a configuration byte array, to ApplyConfiguration and then raises CloseEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DRAROVIO.ForensicSearchAgent.Models;
using Vcs.VidosLite;
using VideoOS.Platform.Search;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl
{
    /// <summary>
    /// The configuration window's content: the Ixdalin cameras of the scope to search, and the
    /// rule script they are searched with.
    /// </summary>
    public class VCDSearchFilterEditControl : SearchFilterEditControl
    {
        /// <summary>
        /// Shown in the script box when the filter value has no rule configuration yet.
        /// </summary>
        internal const string DefaultScript = "//@Task T:1 V:0 I:1 \"Object in field 1\" {\r\n//[1.b=1;4.a=c:1;]\r\nexternal ObjectState #1 := true;\r\nexternal Event #1 := OnSet ObjectState #1;\r\n//@}";

        private readonly StackPanel cameraList = new StackPanel();
        private readonly TextBox ruleScript = new TextBox { AcceptsReturn = true, Height = 160, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        public VCDSearchFilterEditControl(FilterConfiguration filterConfiguration)
        {
            if (filterConfiguration is null)
            {
                throw new ArgumentNullException(nameof(filterConfiguration));
            }

            var search = new Button { Content = "Search", HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(4) };
            search.Click += OnSearch;
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new Label { Content = "Cameras" });
            panel.Children.Add(cameraList);
            panel.Children.Add(new Label { Content = "Rule script" });
            panel.Children.Add(ruleScript);
            panel.Children.Add(search);
            Content = panel;
        }

        /// <summary>
        /// Raised when the configuration is applied, so the window around it closes.
        /// </summary>
        public event EventHandler CloseEvent;

        public override void Init()
        {
            base.Init();
            // Cleared on every Init, so calling Init again does not duplicate check boxes; when
            // the value is not a FilterValueIVA, the list stays empty and the script keeps its
            // text.
            cameraList.Children.Clear();
            if (FilterValue is not FilterValueIVA value)
            {
                return;
            }

            foreach (var camera in value.AvailableCameras.OrderBy(c => c.Key.Name))
            {
                // Tag keeps the camera item so OnSearch can pass it back; a camera without a
                // search worker shows unticked.
                cameraList.Children.Add(new CheckBox { Content = camera.Key.Name, Tag = camera.Key, IsChecked = camera.Value.IvaSearch?.InSearchQueue ?? false });
            }
            ruleScript.Text = value.SingleConfig == null ? DefaultScript : new VcaConfiguration(value.SingleConfig).GetScriptTag().Text;
        }

        private void OnSearch(object sender, RoutedEventArgs e)
        {
            if (FilterValue is FilterValueIVA value)
            {
                var selected = cameraList.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (VideoOS.Platform.Item)c.Tag);
                value.ApplyConfiguration(selected.ToList(), new VcaConfiguration(ruleScript.Text).ToArray());
            }
            // CloseEvent is raised even when FilterValue is not a FilterValueIVA and nothing was
            // applied.
            CloseEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
