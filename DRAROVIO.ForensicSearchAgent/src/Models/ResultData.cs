using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// One rule-engine match: the rule, the object, its type and bounding box.
    /// </summary>
    public class ResultData : SearchResultData
    {
        public static readonly Guid FSAResultType = new Guid("b6f2e1c4-3a5d-4f7b-9e8c-1d2a3b4c5e6f");

        public ResultData(Guid id) : base(id)
        {
            SearchResultUserControlType = FSAResultType;
        }

        public uint RNumber { get; set; }

        public uint RObjectID { get; set; }

        public string RType { get; set; }

        public RectangleBoundingShape RBoundingShape { get; set; }
    }
}
