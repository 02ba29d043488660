// Stand-in for the host SDK's search scope: the time range and the cameras the user chose.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    public class SearchScope
    {
        public SearchScope(DateTime from, DateTime to, IEnumerable<Item> items)
        {
            From = from;
            To = to;
            Items = items;
        }

        public DateTime From { get; internal set; }

        public DateTime To { get; internal set; }

        public IEnumerable<Item> Items { get; internal set; }
    }
}
