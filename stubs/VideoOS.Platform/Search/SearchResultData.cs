// Stand-in for the host SDK's search result: what was found, on which camera, and when.
using System;

namespace VideoOS.Platform.Search
{
    public class SearchResultData
    {
        public SearchResultData(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public string Title { get; set; }

        public Item Item { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime TriggerTime { get; set; }

        /// <summary>
        /// The host shows the result with the control that a search user controls plug-in makes
        /// for this type.
        /// </summary>
        public Guid SearchResultUserControlType { get; protected set; }
    }
}
