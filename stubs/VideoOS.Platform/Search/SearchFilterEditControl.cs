// Stand-in for the host SDK's search filter edit control: the WPF control the host shows for a
// filter in the filter bar; the host hands it the filter value and scope, then calls Init.
using System.Windows.Controls;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    public abstract class SearchFilterEditControl : UserControl
    {
        public FilterValueBase FilterValue { get; set; }

        public SearchScope SearchScope { get; set; }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }
    }
}
