/*
 * Pairs a search worker with the state kept for it: active and enabled flags, a metadata string, a
 * thumbnail and a byte array of results. Cancel passes the request to the worker and drops it, and
 * the result getter never returns null.
 */
using System;
using System.Drawing;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class SearchToupleContainer
    {
        byte[] actualSearchResult = Array.Empty<byte>();

        public SearchToupleContainer(AsyncSearchWorker ivaSearch, bool isEnabled, string meta)
        {
            IvaSearch = ivaSearch ?? throw new ArgumentNullException(nameof(ivaSearch));
            this.IsActive = false;
            this.IsEnabled = isEnabled;
            this.MetaItem = meta ?? throw new ArgumentNullException(nameof(meta));
            this.SetActualSearchResult(Array.Empty<byte>());
        }

        public AsyncSearchWorker IvaSearch { get; internal set; }
        public bool IsActive { get; set; }
        public bool IsEnabled { get; set; }
        public string MetaItem { get; set; }
        public Bitmap Thumbnail { get; set; }

        public void Cancel()
        {
            // Requests cancellation and drops the reference, so a second call does nothing.
            IvaSearch?.CancelAsync();
            IvaSearch = null;
        }

        public void InitializeResult(byte[] initialConfig)
        {
            if (initialConfig == null)
            {
                // A null config becomes a one-byte array, the same value GetActualSearchResult
                // falls back on.
                initialConfig = new byte[1];
            }

            SetActualSearchResult(initialConfig);
        }

        public byte[] GetActualSearchResult() => actualSearchResult ?? (new byte[1]);

        private void SetActualSearchResult(byte[] value)
        {
            if (value == null)
            {
                actualSearchResult = new byte[1];
                return;
            }

            actualSearchResult = value;
        }
    }
}
