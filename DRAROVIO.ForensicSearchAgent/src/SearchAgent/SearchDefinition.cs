/*
 * Runs a forensic search over camera metadata for the VideoOS.Platform search framework. Search
 * takes the FilterValueIVA from the criteria and keeps the queued cameras that have a valid VCD
 * time range. It starts one AsyncSearchWorker per camera through MultiFSSManager, then waits in
 * ExecuteSearch until searchIsOngoing is cleared or the token is cancelled. Worker events arrive
 * through handlers that find the camera by transaction id under a lock on selectedCameras, then
 * publish results or per-camera progress. OnSearchCriteriaChanged keeps the filter's camera
 * dictionary in step with the scope and cancels running work. Init must run before Search or
 * Close, because it creates the manager both use.
 */
using DRAROVIO.ForensicSearchAgent.Client;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Ixdalin.Dralevo.CommonMilestone.Camera;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.Results;

namespace DRAROVIO.ForensicSearchAgent.SearchAgent
{

    /// <summary>
    /// This class implements SearchDefinition, which is the means for handling the search.
    /// </summary>
    public class SearchDefinition : VideoOS.Platform.Search.SearchDefinition
    {
        #region Private fields

        /// <summary>
        /// Counts calls to Search for logging only; Init resets it to zero.
        /// </summary>
        private int searchCount;
        /// <summary>
        /// Created and subscribed in Init, destroyed in Close; Search returns without doing
        /// anything while it is still null.
        /// </summary>
        private MultiFSSManager multiFssManager = null;
        /// <summary>
        /// Static, so every instance reads its FilterValueIVA from the criteria using this same
        /// filter object as the key.
        /// </summary>
        internal static readonly FSASearchFilterIVA IVASearchFilter = new FSASearchFilterIVA();
        /// <summary>
        /// Read by ExecuteSearch as a number of seconds, not milliseconds.
        /// </summary>
        private readonly int timeoutValue = 2000;
        /// <summary>
        /// Copied from the settings panel at construction and pushed into the filter value before
        /// each camera's metadata configuration is read.
        /// </summary>
        private bool useLatestConfig;


        /// <summary>
        /// Maps each camera accepted for the current search to its worker. Worker callbacks search
        /// it by TransactionId, and it also serves as the lock object for that lookup and for the
        /// finished counter.
        /// </summary>
        private Dictionary<VideoOS.Platform.Item, AsyncSearchWorker> selectedCameras = new Dictionary<VideoOS.Platform.Item, AsyncSearchWorker>();

        /// <summary>
        /// True from the start of the camera loop until every camera has finished, a full cancel
        /// runs, or the criteria change; ExecuteSearch waits on it.
        /// </summary>
        private bool searchIsOngoing;
        /// <summary>
        /// Session that results, errors and log lines are reported against; Guid.Empty means no
        /// search has run yet.
        /// </summary>
        private Guid activeSessionId = Guid.Empty;
        internal static bool RawData = true;
        #endregion

        #region Constructor
        /// <summary>
        /// A null settings panel returns before InstanceCount is set and before the criteria
        /// handler is attached, so such an instance never reacts to criteria changes.
        /// </summary>
        public SearchDefinition(SettingsPanelPlugin settingsPanelPlugin, VideoOS.Platform.Search.SearchScope searchScope)
            : base(searchScope)
        {
            if (settingsPanelPlugin == null)
                return;
            // The only assignment to InstanceCount, so after construction it is 1 and Init takes
            // its setup branch.
            InstanceCount = 1;

            // All filter-dictionary maintenance runs from this handler; Close detaches it again.
            SearchCriteria.Changed += OnSearchCriteriaChanged;
            settingsPanelPlugin.Init();

            useLatestConfig = settingsPanelPlugin.UseLatestConfig;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Raised by OnSearchHandlerFinishedNotification and compared with selectedCameras.Count to
        /// detect that all workers are done; reset to zero per search.
        /// </summary>
        public int NofFinishedCams { get; private set; }
        /// <summary>
        /// Last time a status or result arrived, or when the workers were started; ExecuteSearch
        /// cancels when it grows too old.
        /// </summary>
        public DateTime UpdateTime { get; private set; }
        #endregion

        #region Public Static Properties

        /// <summary>
        /// Checked by Init to decide whether to build the manager, and by the value-changed handler
        /// to disable the filter.
        /// </summary>
        internal static int InstanceCount { get; private set; }


        #endregion

        #region Public methods

        #region Public overrides

        /// <summary>
        /// Cancels everything, detaches handlers, destroys the manager, then empties the filter's
        /// cameras and the local selection. Any exception in these steps is logged and base.Close
        /// still runs.
        /// </summary>
        public override void Close()
        {
            try
            {
                // Guid.Empty cancels the whole search and clears searchIsOngoing; the 100 ms pause
                // comes before the handlers are detached.
                CancelCurrentSearch(Guid.Empty);
                Thread.Sleep(100);

                SearchCriteria.Changed -= OnSearchCriteriaChanged;
                // Uses the manager created in Init; if it is missing, the resulting exception
                // lands in the catch below.
                multiFssManager.RaiseError -= OnFSSError;
                multiFssManager.Destroy();
                ClearFilter();
                selectedCameras.Clear();
            }
            catch (Exception ex)
            {
                // ClearFilter rethrows after logging, so its errors are logged a second time here.
                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Error: " + ex.Message);
            }
            // Placed after the try so the base cleanup happens even when local cleanup fails.
            base.Close();
        }

        /// <summary>
        /// When InstanceCount is 1, resets the search count and creates the manager with its error
        /// handler. Otherwise it returns early and base.Init is skipped.
        /// </summary>
        public override void Init()
        {
            if (InstanceCount == 1)
            {
                searchCount = 0;
                multiFssManager = new MultiFSSManager();
                multiFssManager.RaiseError += OnFSSError;
            }
            else
            {
                // Leaves multiFssManager null, which makes every later Search return at its first
                // check.
                return;
            }
            base.Init();
        }

        /// <summary>
        /// Picks the cameras to search, starts a worker for each, and then blocks the calling
        /// thread in ExecuteSearch. Only the filter value's cameras and SearchScope decide what is
        /// searched.
        /// </summary>
        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<VideoOS.Platform.Item> items, CancellationToken cancellationToken)
        {
            searchCount++;
            EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "Search definition - search count: " + searchCount);

            // Silent return: no error event is raised when Init did not create the manager.
            if (multiFssManager == null)
                return;

            // Only the first IVA filter value is used; without one the session gets an error and
            // nothing starts.
            FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
            if (ivaFilter == null)
            {
                FireErrorOccurredEvent(sessionId, new CustomSearchError("VCD Filter and Rule Filter need to be available."));
                return;
            }

            // A new session id while another session is active cancels the old search before this
            // one takes over activeSessionId.
            if (activeSessionId != sessionId && activeSessionId != Guid.Empty)
            {
                CancelCurrentSearch(Guid.Empty);
            }

            activeSessionId = sessionId;
            #region SEARCH INIT
            // The selection is rebuilt from scratch on every call, so cameras from the previous
            // search no longer match transaction ids.
            selectedCameras.Clear();
            var cameraMissingMetadata = string.Empty;
            foreach (var cam in ivaFilter.AvailableCameras.Keys)
            {
                // An entry without a worker is skipped and logged; it cannot be searched.
                if (ivaFilter.AvailableCameras[cam].IvaSearch == null)
                {
                    EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnSearchHandlerResultNotification - Transaction ID no longer valid - camera item non longer found");
                    continue;
                }

                // Only cameras marked as queued are considered.
                if (ivaFilter.AvailableCameras[cam].IvaSearch.InSearchQueue)
                {
                    ivaFilter.UseLatestConfig = useLatestConfig;
                    DateTime vcdStartTime, vcdEndTime;
                    // The VCD range is looked up for the whole SearchScope; MinValue or MaxValue
                    // in an out value means no usable range.
                    FSASearchFilterIVA.GetMetadataConfig(cam, SearchScope.From, SearchScope.To, out vcdStartTime, out vcdEndTime,
                        false, ivaFilter.UseLatestConfig);
                    EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition",
                        "- " + cam.Name + ": Search scope: " + SearchScope.From.ToString() + " - " + SearchScope.To.ToString() +
                        " VCD TimeRange: " + vcdStartTime.ToString() + " - " + vcdEndTime.ToString());
                    // Example: with start 10:00 and end 11:00 the camera is accepted and its
                    // worker is given that range. With an unset end (MaxValue), or with start
                    // equal to end, it goes to the missing list instead.
                    if (vcdStartTime != DateTime.MinValue && vcdEndTime != DateTime.MaxValue && vcdStartTime < vcdEndTime)
                    {
                        selectedCameras.Add(cam, ivaFilter.AvailableCameras[cam].IvaSearch);
                        ivaFilter.AvailableCameras[cam].IvaSearch.StartTime = vcdStartTime;
                        ivaFilter.AvailableCameras[cam].IvaSearch.EndTime = vcdEndTime;
                    }
                    else
                    {
                        // Builds a list such as "Cam A; Cam B; " for the single information
                        // message below.
                        cameraMissingMetadata += cam.Name + "; ";
                    }

                }
            }

            if (!string.IsNullOrEmpty(cameraMissingMetadata))
            {
                // Reported through OnFSSError, which also cancels any search still flagged as
                // ongoing.
                OnFSSError(this, new ErrorEventArgs("Information: No VCD data available for: ", cameraMissingMetadata));
            }
            // No camera has usable metadata, so nothing starts and the filter's Value is left as
            // it was.
            if (selectedCameras.Count == 0)
            {
                return;
            }
            #endregion
            // Progress and the finished counter start fresh for this run.
            ivaFilter.StatusContainer.ClearCameraStatus();
            NofFinishedCams = 0;
            // Removing before adding keeps exactly one subscription across repeated searches on
            // the same filter value.
            ivaFilter.CancelSearchRequest -= OnSearchCancellation;
            ivaFilter.CancelSearchRequest += OnSearchCancellation;

            // The search runs only when Value is set. Clearing it here consumes the request, so a
            // second call to Search does nothing until the value is set again.
            if (ivaFilter.Value)
            {
                ivaFilter.Value = false;

                try
                {
                    if (multiFssManager == null)
                    {
                        FireErrorOccurredEvent(activeSessionId, new ServerNotAvailableSearchError("FSS on localhost"));
                        return;
                    }
                    // Set before any worker starts, so a finished or error callback that arrives
                    // early can still clear it.
                    searchIsOngoing = true;

                    foreach (var cam in selectedCameras)
                    {
                        // Same remove-then-add pattern as above, so a worker reused across
                        // searches raises each event into this instance only once.
                        cam.Value.RaiseStatusUpdate -= OnSearchHandlerStatusNotification;
                        cam.Value.RaiseSearchResult -= OnSearchHandlerResultNotification;
                        cam.Value.RaiseSearchWorkDone -= OnSearchHandlerFinishedNotification;

                        cam.Value.RaiseStatusUpdate += OnSearchHandlerStatusNotification;
                        cam.Value.RaiseSearchResult += OnSearchHandlerResultNotification;
                        cam.Value.RaiseSearchWorkDone += OnSearchHandlerFinishedNotification;
                        // A configuration under 30 bytes stops the loop. Workers already started
                        // keep going, but clearing the flag makes ExecuteSearch return at once.
                        if (cam.Value.GetSearchConfig().Length < 30)
                        {
                            EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Search Config seems to be too small on Device: " + cam.Key + " Config: " + Convert.ToBase64String(cam.Value.GetSearchConfig()));
                            FireErrorOccurredEvent(activeSessionId, new InvalidFilterSearchError("VCD Search Configurtation", "Configuration Length"));
                            searchIsOngoing = false;
                            break;
                        }

                        // The metadata device comes from the camera's first related Metadata item.
                        // If the camera reports no related items, it is restored from the string
                        // stored by UpdateListOfActivateCameras.
                        var camitem = cam.Key;
                        Item metadataItem = null;
                        if (camitem.HasRelated == HasRelated.Yes)
                        {
                            foreach (var relatedItem in camitem.GetRelated())
                            {
                                if (relatedItem.FQID.Kind == Kind.Metadata)
                                {
                                    metadataItem = relatedItem;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(ivaFilter.AvailableCameras[camitem].MetaItem))
                            {
                                metadataItem = Item.Deserialize(ivaFilter.AvailableCameras[camitem].MetaItem);
                            }
                        }

                        // busy ends up true only when the manager accepted the search; a missing
                        // metadata item leaves it false with no reason text.
                        bool busy = false;
                        string busyReason = string.Empty;
                        if (metadataItem != null)
                        {
                            // Guards against a range that became invalid after selection; this
                            // sets a reason, and the camera is then reported as failed below.
                            if (cam.Value.StartTime == DateTime.MinValue ||
                                cam.Value.EndTime == DateTime.MaxValue ||
                                cam.Value.StartTime >= cam.Value.EndTime)
                            {
                                busyReason = "No VCD data available in the given search scope.";
                                busy = false;
                            }
                            else
                            {
                                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition",
                                    activeSessionId.ToString() + ": Starting search: " + metadataItem + " Start: " + cam.Value.StartTime.ToString() + " Stop: " + cam.Value.EndTime.ToString());
                                // Every started worker gets this same fixed rule script before the
                                // manager is asked to start it.
                                cam.Value.REScript = "//@Task T:1 V:0 I:1 \"Object in field 1\" {\r\n//[1.b=1;4.a=c:1;]\r\nexternal ObjectState #1 := true;\r\nexternal Event #1 := OnSet ObjectState #1;\r\n//@}";
                                // Returns true when the search was started for this camera.
                                busy = multiFssManager.StartSearchAsyncInline(metadataItem, cam.Value);
                            }
                        }

                        // ClearFilter sets the container to null, for example when the filter is
                        // removed while this loop runs; the loop then stops with an error.
                        if (ivaFilter.StatusContainer == null)
                        {
                            OnFSSError(this, new ErrorEventArgs("Unknwn Error", "Error: "));
                            break;
                        }

                        // A camera that could not start is shown as complete at SearchScope.To.
                        // Its error ends the loop, and OnFSSError cancels the whole search, so
                        // ExecuteSearch returns at once.
                        if (!busy)
                        {

                            ivaFilter.StatusContainer.SetCameraStatus(Guid.Empty, 1.0, SearchScope.To, cam.Key.Name);
                            if (!string.IsNullOrEmpty(busyReason))
                            {
                                OnFSSError(this, new ErrorEventArgs("Error: ", busyReason));
                                break;
                            }
                            // The message is chosen in order: the reason set above, then
                            // "Unspecific" when the manager has no message, then the manager's own
                            // message.
                            if (string.IsNullOrEmpty(multiFssManager.ErrorMessage))
                            {
                                OnFSSError(this, new ErrorEventArgs("Error: ", "Unspecific"));
                                break;
                            }
                            OnFSSError(this, new ErrorEventArgs("Error: ", multiFssManager.ErrorMessage));
                            break;
                        }
                        // A started camera begins at zero progress at SearchScope.From.
                        ivaFilter.StatusContainer.SetCameraStatus(Guid.Empty, 0.0, SearchScope.From, cam.Key.Name);

                        // give the FSS time to start each search as we batch up any requests from SearchBegin
                        // to SearchEnd. This allows Milestone to begin all the searches while we continue to
                        // make the FSS calls.
                        Thread.Sleep(100);
                    }

                    // Starts the inactivity clock just before waiting.
                    UpdateTime = DateTime.Now;
                    // Blocks until searchIsOngoing is cleared or the token is cancelled; results
                    // arrive meanwhile through the handlers.
                    ExecuteSearch(ivaFilter, cancellationToken);

                }
                catch (AggregateException ex)
                {
                    string errorMessage = string.Empty;

                    // Walks the chain of first inner exceptions only. Example: an outer exception
                    // with inner A whose inner is B yields "A\nB\n". Other inner exceptions of the
                    // aggregate are not visited.
                    for (Exception innerEx = ex.InnerException; innerEx != null; innerEx = innerEx.InnerException)
                    {
                        EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Error: " + innerEx.Message);
                        errorMessage += innerEx.Message + "\n";
                    }
                    FireErrorOccurredEvent(activeSessionId, new CustomSearchError("Search process: " + errorMessage));
                }
                catch (Exception ex)
                {
                    // Other exceptions are only logged; the session receives no error event for
                    // them.
                    EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Error: " + ex.Message);
                }
                
                // Runs after either outcome, including early breaks from the camera loop.
                ivaFilter.FireStopRequest();
            }
        }
        #endregion
        #endregion

        #region Private methods


        /// <summary>
        /// Builds a deterministic result id: the same title, camera, times and object id always
        /// hash to the same Guid. A repeated report of one event therefore maps to one id.
        /// </summary>
        private static Guid MakeId(string title, VideoOS.Platform.Item item, DateTime triggerTime, DateTime endTime, uint objectId)
        {
            // The parts are concatenated with no separator, e.g. title, camera ObjectId, start
            // ticks, end ticks and object id 7 become one string.
            string name = title + item.FQID.ObjectId + triggerTime.Ticks + endTime.Ticks + objectId;
            var provider = new MD5CryptoServiceProvider();
            try
            {
                // Encoding.Default depends on the machine, so ids for non-ASCII titles can differ
                // between systems.
                var bytes = Encoding.Default.GetBytes(name);

                // MD5 yields exactly 16 bytes, the length the Guid constructor requires.
                return new Guid(provider.ComputeHash(bytes));
            }
            finally
            {
                provider?.Dispose();
            }
        }

        /// <summary>
        /// Relays a cancel request from the filter value; the event's own transaction id is passed
        /// through, so only that worker is targeted.
        /// </summary>
        private void OnSearchCancellation(object sender, CancelSearchEventArgs e)
        {
            if (e == null)
                return;

            CancelCurrentSearch(e.TransactionId);
        }

        /// <summary>
        /// Keeps the filter's camera dictionary and label in step with the criteria. Every change
        /// type ends by clearing searchIsOngoing, which also ends a pending ExecuteSearch wait.
        /// </summary>
        private void OnSearchCriteriaChanged(object sender, SearchCriteriaChangedEventArgs e)
        {
            switch(e.ChangeType)
            {
                case SearchCriteriaChangeType.SearchFilterRemoved:
                    //the search filter was removed from the criteria's availableFilters & filters.
                    //dispose of the search filter if it is still around, destroy all related objects aswell
                    CancelCurrentSearch(Guid.Empty);
                    // Exact type match, so a subclass of FSASearchFilterIVA is treated like any
                    // other filter.
                    if (e.SearchFilter.GetType() == typeof(FSASearchFilterIVA))
                    {
                        ClearFilter();
                    }
                    else
                    {
                        // Another filter was removed: new scope cameras are added but none are
                        // dropped, then the label is refreshed.
                        UpdateListOfActivateCameras(true);
                        UpdateInlineFilter();
                    }
                    break;
                // Adding the IVA filter cancels work and rebuilds the camera dictionary, dropping
                // cameras no longer in scope.
                case SearchCriteriaChangeType.SearchFilterAdded:
                    if (e.SearchFilter.GetType() == typeof(FSASearchFilterIVA))
                    {
                        CancelCurrentSearch(Guid.Empty);
                UpdateListOfActivateCameras(false);
                    }
                    break;
                // A scope change prunes the dictionary to the new scope and flags the filter value
                // so it knows the scope moved.
                case SearchCriteriaChangeType.ScopeChanged:
                    CancelCurrentSearch(Guid.Empty);
                UpdateListOfActivateCameras(false);
                    if (SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault() is FilterValueIVA scopedFilter)
                        scopedFilter.ScopeChanged = true;
                    UpdateInlineFilter();
                    break;
                // Value changes on the IVA filter only add cameras; value changes on other filters
                // only refresh the label.
                case SearchCriteriaChangeType.SearchFilterValueChanged:
                    if (e.SearchFilter.GetType() == typeof(FSASearchFilterIVA))
                    {
                        FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
                        // The filter value is disabled only when more than one instance is
                        // counted.
                        if (ivaFilter != null && InstanceCount > 1)
                        {
                            ivaFilter.IsDisabled = true;
                        }

                        UpdateListOfActivateCameras(true);
                    }
                    else
                    {
                        UpdateInlineFilter();
                    }
                break;
        }

            // Runs for every change type, including ones the switch does not handle.
            searchIsOngoing = false;
        }

        /// <summary>
        /// Writes a summary such as "1 Camera selected" or "3 Cameras selected" into the filter.
        /// Entries without a worker are skipped by the null checks.
        /// </summary>
        private void UpdateInlineFilter()
        {
            FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
            if (ivaFilter == null || ivaFilter.AvailableCameras == null)
            {
                return;
            }

            int count = 0;
                foreach (var cam in ivaFilter.AvailableCameras.Values)
                {
                    if (cam?.IvaSearch?.InSearchQueue ?? false)
                    {
                        count++;
                    }
                }

            string suffix = string.Empty;
            // Only a count of exactly 1 drops the plural, so 2 gives "2 Cameras".
            if (count != 1)
            {
                suffix = "s";
            }

            // With no queued cameras the filter text is not touched, so it keeps its previous
            // value.
            if (count > 0)
            {
                ivaFilter.UpdateFilter(count.ToString(CultureInfo.InvariantCulture) + " Camera" + suffix + " selected");
            }
        }

        /// <summary>
        /// Cleanup Key Varibles to deal with 
        /// </summary>
        private void ClearFilter()
        {
            // Empties the filter value's cameras, drops its single configuration and status
            // container, and detaches the cancel handler; a missing filter value is a no-op.
            try
                {
                FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
                if (ivaFilter == null || ivaFilter.AvailableCameras == null)
                {
                    return;
                }

                ivaFilter.AvailableCameras.Clear();
                ivaFilter.SetSingleConfig(null);
                ivaFilter.StatusContainer = null;
                ivaFilter.CancelSearchRequest -= OnSearchCancellation;
            }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Error: " + ex.Message);
                // The error is logged and rethrown, so callers such as Close and the criteria
                // handler receive it.
                throw;
                }
        }

        /// <summary>
        /// Syncs the filter's camera dictionary with SearchScope.Items. Missing qualifying cameras
        /// are added; when forceKeepCameras is false, cameras no longer in scope are also removed.
        /// </summary>
        private void UpdateListOfActivateCameras(bool forceKeepCameras = false)
        {
            try
                {
                FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
                if (ivaFilter == null || ivaFilter.AvailableCameras == null)
                {
                    return;
                }

                // This is the filter value's own dictionary, so changes here are seen directly by
                // Search and UpdateInlineFilter.
                ConcurrentDictionary<VideoOS.Platform.Item, SearchToupleContainer> dictSources = ivaFilter.AvailableCameras;

                #region Add SearchToupleContainers from selected Cameras
                // Scope items that are not a List are treated as no selection, so no camera is
                // added.
                var selectedCameraList = this.SearchScope.Items as List<VideoOS.Platform.Item>;
                if (selectedCameraList != null)
                {
                    foreach (VideoOS.Platform.Item cam in selectedCameraList)
                    {
                        // isNewCamera stays true only when no key in dictSources has the same
                        // FQID string. A true value therefore means the camera still has to be
                        // added.
                        bool isNewCamera = true;
                        foreach (VideoOS.Platform.Item key in dictSources.Keys)
                        {
                            if (key.FQID.ToString() == cam.FQID.ToString())
                            {
                                isNewCamera = false;
                                break;
                            }
                        }

                        if (isNewCamera)
                        {
                            bool foundMetaData = false;
                            string metaDataString = string.Empty;
                            try
                            {
                                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "Checking Driver for " + cam?.ToString());
                                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "CamDetails: " + cam.Name);
                            }
                            catch (Exception ex)
                            {
                                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", ex.Message);
                            }
                            // Only cameras passing the CameraHelper check are inspected for
                            // metadata; all others are logged and skipped.
                            if (CameraHelper.IsIxdalinCamera(cam.FQID))
                            {
                                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "  - is Ixdalin");
                                // The loop does not stop at the first match, so with several
                                // Metadata items the last one's serialization is kept.
                                foreach (var item in cam.GetRelated())
                                {
                                    if (item.FQID.Kind == Kind.Metadata)
                                    {
                                        EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "  - and has Metadata");
                                        foundMetaData = true;
                                        metaDataString = item.Serialize();
                                    }
                                }

                                if (!foundMetaData)
                                {
                                    EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "  - NO METADATA");
                                }
                            }
                            else
                            {
                                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", "  - not a Ixdalin cam");
                            }

                            // Cameras without metadata get no entry, so they never appear in the
                            // count or in a search.
                            if (foundMetaData)
                            {
                                // The worker is kept for this camera's later searches; it is disposed
                                // only when the camera already has one.
                                AsyncSearchWorker searchWorker = new AsyncSearchWorker(cam, this.SearchScope.From,
                                           this.SearchScope.To, string.Empty);
                                // TryAdd fails when the dictionary already holds an equal key,
                                // e.g. after a concurrent add; the unused worker is then disposed.
                                if (!dictSources.TryAdd(cam, new SearchToupleContainer(searchWorker, foundMetaData, metaDataString)))
                                {
                                    searchWorker.Dispose();
                                }
                            }
                        }
                    }
                }

                // Keep mode ends here, so cameras outside the scope stay in the dictionary.
                if (forceKeepCameras)
                {
                    return;
                }
                #endregion

                #region Removeing SearchToupleContainers for non-selected Cameras
                // Keys are collected first and removed afterwards, comparing by FQID string as in
                // the add pass.
                List<VideoOS.Platform.Item> itemsToBeRemoved = new List<VideoOS.Platform.Item>();
                foreach (VideoOS.Platform.Item key in dictSources.Keys)
                {
                    bool itemIsInScope = false;
                    foreach (VideoOS.Platform.Item cam in selectedCameraList)
                    {
                        // itemIsInScope becomes true when the key is still in the scope.
                        // Only keys left false are collected for removal.
                        if (cam.FQID.ToString() == key.FQID.ToString())
                        {
                            itemIsInScope = true;
                            break;
                        }
                    }

                    if (!itemIsInScope)
                    {
                        itemsToBeRemoved.Add(key);
                    }
                }

                foreach (VideoOS.Platform.Item item in itemsToBeRemoved)
                {
                    SearchToupleContainer dummy;
                    // The removed container is discarded; a key already gone just makes TryRemove
                    // return false.
                    dictSources.TryRemove(item, out dummy);
                }

                itemsToBeRemoved.Clear();
                #endregion
            }
            catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "Error: " + ex.Message);
            }
            }

        /// <summary>
        /// Does nothing unless a search is flagged as ongoing. Guid.Empty is what callers pass to
        /// end the whole search, and only then is the flag cleared; a specific id is passed to the
        /// manager but leaves ExecuteSearch waiting.
        /// </summary>
        private void CancelCurrentSearch(Guid tID)
        {
            if (searchIsOngoing)
            {
                multiFssManager.CancelSearch(tID);
                if (tID == Guid.Empty)
                {
                    searchIsOngoing = false;
                }
            }
        }

        /// <summary>
        /// Called from a worker when one camera's search is done. It marks that camera complete and
        /// clears searchIsOngoing after the last one.
        /// </summary>
        private void OnSearchHandlerFinishedNotification(object sender, SearchWorkDoneEventArgs e)
                                                                                             
        {

            // this method is called once per camera for which this process is searching
            FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
            // find the item associated with the transaction id
            VideoOS.Platform.Item item = null;
            // Lookup by transaction id under the shared lock; unknown ids come from cameras not in
            // the current selection.
            lock (selectedCameras)
            {
                // Enumerate all the items in our list. They match the list given in OnSearchHandlerResultNotification. Find the one that matches the TransactionId.
                foreach (KeyValuePair<VideoOS.Platform.Item, AsyncSearchWorker> entry in selectedCameras)
                {
                    if (entry.Value.TransactionId == e.Id)
                    {
                        item = entry.Key;
                        break;
                    }
                }
            }

            if (item == null)
            {
                // we can't find the camera, so return
                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnSearchHandlerFinishedNotification - Transaction ID no longer valid - camera item non longer found");
                return;
            }

            EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", activeSessionId.ToString() + " - Finished: " + item.Name);
            // Workers finish on their own threads, so the count is raised under the same lock.
            lock (selectedCameras)
            {
                NofFinishedCams++;
            }

            // update the progress to show that it's finished (progress = 1.0, timestamp = creation time of VMS = SearchScope.To)
            ivaFilter.StatusContainer.SetCameraStatus(e.Id, 1.0, SearchScope.To, item.Name);

            // Example: with three selected cameras, the third finish makes 3 equal 3, which clears
            // the flag and lets ExecuteSearch return.
            if (NofFinishedCams == selectedCameras.Count)
            {
                searchIsOngoing = false;
            }
        }

        /// <summary>
        /// Turns one event from a worker into one search result for the active session. Events that
        /// belong to no selected camera or start before SearchScope.From are dropped.
        /// </summary>
        private void OnSearchHandlerResultNotification(object sender, ForensicSearchResultEventArgs e)
        {
            UpdateTime = DateTime.Now;

            List<SearchResultData> results = new List<SearchResultData>();

            // find the item associated with the transaction id
            VideoOS.Platform.Item itemWithTransactionId = null;
            // Same transaction-id lookup as the finished and status handlers.
            lock (selectedCameras)
            {
                // Enumerate all the items in our list. They match the list given in OnSearchHandlerResultNotification. Find the one that matches the TransactionId.
                foreach (KeyValuePair<VideoOS.Platform.Item, AsyncSearchWorker> entry in selectedCameras)
                {
                    if (entry.Value.TransactionId == e.Id)
                    {
                        itemWithTransactionId = entry.Key;
                        break; // found it
                    }
                }
            }

            if (itemWithTransactionId == null)
            {
                // we can't find the camera, so return
                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnSearchHandlerResultNotification - Transaction ID no longer valid - camera item non longer found");
                return;
            }

            // The event time is used as the end of the detection, converted to UTC.
            DateTime utcStart = e.VcdDateTime.ToUniversalTime();
            EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnSearchHandlerResultNotification - StartTime from Milestone: " + utcStart.ToString() + " duration: " + e.SearchObjectEvent.DurationInMs.ToString());
            // Example: end 12:00:10 with DurationInMs 4000 gives start 12:00:06. The result then
            // spans 12:00:04 to 12:00:12, with 2 s of padding on each side, and triggers at
            // 12:00:06.
            DateTime startTime = utcStart.AddMilliseconds(-(double)e.SearchObjectEvent.DurationInMs);
            var detailedTitle = "# " + e.SearchObjectEvent.RuleId.ToString() + ": " + e.RuleName;

            // Detections that began before the scope start are skipped even if they ended inside
            // it.
            if (startTime < SearchScope.From)
            {
                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", activeSessionId.ToString() + "  ## StartTime " + startTime.ToString() + " out of Range: " + SearchScope.From.ToString());
                return;
            }

            // The id comes from MakeId, so a repeated event gets the same id. Width is Right minus
            // Left, e.g. Left 10 and Right 40 give 30. When Right is 0 the width falls back to 1,
            // and Height follows the same rule with Bottom.
            SearchResultData newResult = new ResultData(MakeId(detailedTitle,
                    itemWithTransactionId, startTime, utcStart, e.SearchObjectEvent.ObjectId))
            {
                Title = detailedTitle + " | " + e.RuleType,
                Item = itemWithTransactionId,
                BeginTime = startTime.AddSeconds(-2),
                EndTime = utcStart.AddSeconds(2),
                TriggerTime = startTime,
                RNumber = e.SearchObjectEvent.RuleId,
                RObjectID = e.SearchObjectEvent.ObjectId,
                RType = e.RuleType,
                RBoundingShape = new RectangleBoundingShape
                {
                    X = e.SearchObjectEvent.ObjectBoundingBox.Left,
                    Width = e.SearchObjectEvent.ObjectBoundingBox.Right != 0 ?
                        e.SearchObjectEvent.ObjectBoundingBox.Right -
                        e.SearchObjectEvent.ObjectBoundingBox.Left : 1,
                    Y = e.SearchObjectEvent.ObjectBoundingBox.Top,
                    Height = e.SearchObjectEvent.ObjectBoundingBox.Bottom != 0 ?
                        e.SearchObjectEvent.ObjectBoundingBox.Bottom -
                        e.SearchObjectEvent.ObjectBoundingBox.Top : 1
                }
            };

            results.Add(newResult);
                // Each event is published on its own as a one-element list.
                FireSearchResultsReadyEvent(activeSessionId, results);
        }

        /// <summary>
        /// Applies a worker's progress and position to that camera's status entry.
        /// </summary>
        private void OnSearchHandlerStatusNotification(object sender, SearchStatusEventArgs e)
        {
            // Refreshed before any check, so every status event, even one for an unknown camera,
            // keeps the inactivity timeout from firing.
            UpdateTime = DateTime.Now;
            if (selectedCameras.Count == 0)
            {
                return;
            }

            FilterValueIVA ivaFilter = (FilterValueIVA)SearchCriteria.GetFilterValues(IVASearchFilter).FirstOrDefault();
            if (ivaFilter == null)
            {
                return;
            }

                VideoOS.Platform.Item item = null;
            lock (selectedCameras)
            {
                    // Enumerate all the items in our list. They match the list given in OnSearchHandlerResultNotification. Find the one that matches the TransactionId.
                foreach (var entry in selectedCameras)
                    {
                    if (entry.Value.TransactionId == e.TransactionId)
                        {
                        item = entry.Key;
                        break;
                    }
                }
            }

                if (item == null)
                {
                // we can't find the camera, so return
                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnSearchHandlerStatusNotification - Transaction ID no longer valid - camera item non longer found");
                    return;
            }
            EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", activeSessionId.ToString() + " - Updating status: " + e.TransactionId.ToString() + ": time: " + e.Position.ToString() + " progress: " + e.Progress.ToString());
            // Locks the filter value around the status update, so concurrent worker threads do not
            // write the container at the same time.
            lock (ivaFilter)
            {
                if (item.Name != null)
                {
                    ivaFilter.StatusContainer.SetCameraStatus(e.TransactionId, e.Progress, e.Position, item.Name);
                }
            }
        }

        /// <summary>
        /// Reports a manager or local error to the active session, logs it, and cancels the whole
        /// search. Any error sent here therefore also ends an ongoing search.
        /// </summary>
        private void OnFSSError(object sender, ErrorEventArgs e)
        {
            FireErrorOccurredEvent(activeSessionId, new CustomSearchError(e.ErrorCode + " " + e.ErrorMessage));
            EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SearchDefinition", "OnFSSError - " + e.ErrorCode + " " + e.ErrorMessage);
            CancelCurrentSearch(Guid.Empty);
        }

        /// <summary>
        /// Polls every 200 ms while searchIsOngoing is true; the loop exits when the flag is
        /// cleared or cancellation is requested.
        /// </summary>
        private void ExecuteSearch(FilterValueIVA ivaFilter, CancellationToken token)
        {
            while(searchIsOngoing)
            {
                Thread.Sleep(200);//every 200ms
                // timeoutValue is added as seconds, so the search is cancelled once no status or
                // result update has arrived for 2000 seconds. UpdateTime is refreshed before the
                // loop and by every status and result notification.
                if(DateTime.Now.AddSeconds(-timeoutValue) > UpdateTime)
                {
                    // A full cancel clears the flag, so the loop ends on its next check.
                    CancelCurrentSearch(Guid.Empty);
                    EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": SearchDefinition", activeSessionId.ToString() + " - Search Timeout.");
                }
                //detecting cancellation requests here:
                if (token.IsCancellationRequested == true)
                {
                    // The token is checked after the timeout test, so a cancellation is seen
                    // within one 200 ms tick.
                    CancelCurrentSearch(Guid.Empty);
                    return;
                }
            }
        }
        #endregion
    }
}
