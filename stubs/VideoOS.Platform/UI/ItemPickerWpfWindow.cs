// Stand-in for the host SDK (VideoOS.Platform.UI): the host's item picker dialog. It lists the
// given items of the kinds asked, filtered by the search text, with the selected ones checked; OK
// returns true and leaves the checked ones in SelectedItems.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI
{
    public class ItemPickerWpfWindow : Window
    {
        public List<Guid> KindsFilter { get; set; } = new List<Guid>();
        public SelectionModeOptions SelectionMode { get; set; }
        public bool SearchEnabled { get; set; }
        public string SearchPlaceholderText { get; set; }
        public IEnumerable<Item> Items { get; set; } = new List<Item>();
        public IEnumerable<Item> SelectedItems { get; set; } = new List<Item>();

        public new bool? ShowDialog()
        {
            var search = new TextBox { Visibility = SearchEnabled ? Visibility.Visible : Visibility.Collapsed, ToolTip = SearchPlaceholderText };
            // This stub always lets the list select several items, whatever SelectionMode holds;
            // in the host SDK the picker follows its SelectionMode setting.
            var list = new ListBox { Height = 300, SelectionMode = System.Windows.Controls.SelectionMode.Multiple };
            var ok = new Button { Content = "OK", IsDefault = true };
            void Fill()
            {
                list.Items.Clear();
                foreach (var item in Items.Where(i => KindsFilter.Count == 0 || KindsFilter.Contains(i.FQID.Kind))
                                          .Where(i => string.IsNullOrEmpty(search.Text) || i.Name.IndexOf(search.Text, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    list.Items.Add(new ListBoxItem { Content = item.Name, Tag = item, IsSelected = SelectedItems.Any(s => s.FQID.EqualGuids(item.FQID)) });
                }
            }
            search.TextChanged += (s, e) => Fill();
            ok.Click += (s, e) => DialogResult = true;
            Fill();
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(search);
            panel.Children.Add(list);
            panel.Children.Add(ok);
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            bool? result = base.ShowDialog();
            if (result == true)
                SelectedItems = list.SelectedItems.Cast<ListBoxItem>().Select(i => (Item)i.Tag).ToList();
            return result;
        }
    }
}
