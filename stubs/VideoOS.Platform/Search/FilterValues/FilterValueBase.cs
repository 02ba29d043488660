// Stand-in for the host SDK's filter value base: the user's setting of one search filter; a change
// reaches the search criteria that hold it.
using System;

namespace VideoOS.Platform.Search.FilterValues
{
    public abstract class FilterValueBase
    {
        public event EventHandler ValueChanged;

        protected void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);
    }
}
