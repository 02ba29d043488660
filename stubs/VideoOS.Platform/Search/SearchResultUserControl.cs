// Stand-in for the host SDK's search result control: the WPF control the host shows for one
// result, bound to itself.
using System.ComponentModel;
using System.Windows.Controls;

namespace VideoOS.Platform.Search
{
    public abstract class SearchResultUserControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// False lets the host show its loading animation until the result is drawn.
        /// </summary>
        public bool SuppressDefaultLoadingVisualization { get; set; }

        public virtual void Init(SearchResultData searchResultData)
        {
        }

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
