/*
 * Shows one camera's fisheye video through a native dewarping engine in a client view item, either
 * live or in playback. Live frames arrive as BitmapLiveSource events. Playback frames are pulled
 * by a background fetch thread that follows timeline times and button commands, then passes each
 * frame through ShowBitmap and DewarpBitmap. Both paths copy the YUV420 planes into one pinned
 * buffer for doProcessing, and the engine draws into the _dewarperStage panel with
 * _pictureBoxStage laid over it for status text. The engine is created lazily under
 * _transformMutex, and its PTZ state is saved as Base64 in preset 0 when it closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using Ixdalin_GPUDewarperAIO_dotNet;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using System.Threading;

using Ixdalin.Dralevo.CommonMilestone.Camera;
using BitmapData = VideoOS.Platform.Data.BitmapData;
using Message = VideoOS.Platform.Messaging.Message;

namespace WelriZa.Client
{
    /// <summary>
    /// View item control for one camera. Init must run before any video flows: it wires listeners,
    /// starts the fetch thread and opens the session for the current mode. Close saves the PTZ
    /// state, stops the thread and sessions, and drops the engine. Flags shared between the UI
    /// thread, the fetch thread and live events are plain fields. Only the playback source handoff
    /// uses a lock, and engine work uses the mutex.
    /// </summary>
    [Obsolete]
    public class BDewarping_ViewItemUserControl : ViewItemUserControl
    {
        private enum IXDALINCam
        {
            NOT_SET, IS_IXDALIN, NOT_IXDALIN
        };

        /// <summary>
        /// Pending playback step. PlaybackCommandHandler sets it from toolbar command strings, and
        /// the fetch thread consumes it once; None means nothing to do.
        /// </summary>
        private enum MyPlayCommand
        {
            None, Start, End, NextSequence, PrevSequence, NextFrame, PrevFrame
        };

        /// <summary>
        /// Source of the camera selection, the mounting and model strings, and the preset store.
        /// Index 0 holds the live PTZ state, and 1 to NofPresets hold the named presets. Close sets
        /// it to null.
        /// </summary>
        private BDewarping_ViewItemManager _viewItemManager;
        private string _mode = "Stop";// mode is the play mode Forward, Reverse, or Stop

        /// <summary>
        /// Configuration item of the camera currently opened. It supplies the name shown in the
        /// label and the FQID sent with playback time information.
        /// </summary>
        private Item _selectedItem;
        private DateTime _currentShownTime = DateTime.MinValue; // Only update UI if new content is different than the content already shown
        /// <summary>
        /// Playback source owned by the fetch thread: only that thread initializes, resizes, reads
        /// and closes it. Other code only tests it for null, and ClosePlaybackSession waits for it
        /// to become null.
        /// </summary>
        private BitmapVideoSource _bitmapVideoSource;
        /// <summary>
        /// Handoff slot. OpenPlaybackSession puts a new source here, and the fetch thread swaps it
        /// into _bitmapVideoSource and calls Init on it. Error paths also park a failed source here
        /// so it is reinitialized on a later pass.
        /// </summary>
        private BitmapVideoSource _bitmapVideoSourceNext;
        /// <summary>
        /// Guards the swap between _bitmapVideoSourceNext and _bitmapVideoSource so the fetch
        /// thread never adopts a source that is still being configured.
        /// </summary>
        private object _bitmapVideoSourceNextLock = new object();

        // For live mode
        private BitmapLiveSource _bitmapLiveSource;
        private ushort _errorCount;
        /// <summary>
        /// Frames handed to the engine since the last doTransformInit. It is a ushort, so it wraps
        /// to 0 after 65535. The live handler tests it modulo 100 to refresh the decoder status.
        /// </summary>
        private ushort _doProcessingCount;
        /// <summary>
        /// Forces the current frame to be fetched and dewarped again even when its time has not
        /// changed. Mouse, view, preset, scroll and resize input set it, and DewarpBitmap clears
        /// it.
        /// </summary>
        private bool _redisplay;
        /// <summary>
        /// Asks the fetch thread to close the playback source; OpenPlaybackSession clears it again.
        /// </summary>
        private bool _stopPlayback;
        /// <summary>
        /// While set, live frames are disposed without being dewarped.
        /// </summary>
        private bool _stopLive;

        // Keep a reference for the receivers to avoid GC to clean them ...
        object _playbackTimeReceiver;
        object _playbackCommandReceiver;
        object _modeChangedReceiver;
        object _themeChangedReceiver;
        object _ptzContextReceiver;
        object _snapshotReceiver;

        // ptz dewarper related
        private Ixdalin_GPUDewarperAIO_dotNet.DSDK_AIO _transform;
        /// <summary>
        /// Serializes creating, tearing down, resizing and reconfiguring _transform across the UI
        /// thread, the fetch thread and live events. A Mutex belongs to the thread that acquired
        /// it: that thread must release it and may acquire it again without blocking. Every wait
        /// here has a timeout, and the guarded work is skipped when the timeout expires.
        /// </summary>
        private readonly Mutex _transformMutex = new Mutex();
        /// <summary>
        /// While true, the lazy creation paths in OpenPlaybackSession and the live handler do not
        /// create the engine; closeTransform resets it to false.
        /// </summary>
        private bool _errorRecoveryNeeded;

        /// <summary>
        /// Holds the engine's PTZ state. GetPTZConfig fills it and it is stored as Base64 in a
        /// preset. Loading a preset replaces the array with the decoded bytes, so its length
        /// follows the stored data.
        /// </summary>
        private byte[] m_dewarperConfig;
        /// <summary>
        /// Mounting chosen in doTransformInit from the manager's mounting text and passed to the
        /// engine's Init.
        /// </summary>
        private E_AIOD_CameraMounting m_cameraMounting;
        /// <summary>
        /// When true, doProcessing applies m_dewarperConfig once more after the next successful
        /// dewarp. Init sets it.
        /// </summary>
        private bool _setPTZConfigAgain = true;

        private readonly int _useDisplayOverlay;
        /// <summary>
        /// Instances constructed minus instances finalized; InstanceCount reports it.
        /// </summary>
        private static uint _count = 0;
        /// <summary>
        /// Pause in milliseconds between fetch-thread passes; ModeHandler sets it for each mode.
        /// </summary>
        private int _sleepTime = 10;

        // Mode: Playback
        private MyPlayCommand _nextCommand;     // next playback command to execute (from buttons, trackbar or timeline)
        /// <summary>
        /// Ends the fetch thread's loop; Close sets it.
        /// </summary>
        private bool _stop = false;
        /// <summary>
        /// Worker running BitmapFetchThread; the thread sets this to null itself when it exits.
        /// </summary>
        private Thread _fetchThread;
        private DateTime _nextToFetchTime = DateTime.MinValue;  // the next image to fetch (based on time set from main application via signal) 
        /// <summary>
        /// Previous, current and next times of the last shown playback frame. ShowBitmap uses this
        /// window to skip frames that add nothing new and sends it to the client as device
        /// information.
        /// </summary>
        private PlaybackTimeInformationData _currentTimeInformation = null;
        /// <summary>
        /// Checked by the fetch thread before both the command path and the time path, so at most
        /// one frame is in flight at a time.
        /// </summary>
        private bool _requestInProgress = false;
        /// <summary>
        /// Decoder status text of the last frame. ShowGPUStage uses it for the label suffix and the
        /// warning icon.
        /// </summary>
        private string _bitmapHWDecodingContent = "";
        // Stage size has changed
        private int _newWidth;
        private int _newHeight;
        /// <summary>
        /// Set by OnResizePictureBox. The fetch thread applies _newWidth and _newHeight to its
        /// source and clears the flag.
        /// </summary>
        private bool _setResolution;
        /// <summary>
        /// After a failed doProcessing in live mode, this drops exactly one following frame.
        /// </summary>
        private bool _skipNext = false;

        /// <summary>
        /// True while a live frame is being processed; frames that arrive meanwhile are dropped.
        /// </summary>
        private bool m_isProcessing;

        /// <summary>
        /// Set by Shift+double-click. The next processed live frame is written as a raw .yuv file
        /// and the flag is cleared.
        /// </summary>
        private bool _yuvDebug;

        /// <summary>
        /// Builds the designer controls, registers the panels and label for automatic theming,
        /// hides the warning icon and views menu, and allocates the PTZ state buffer. The engine is
        /// not created here; doTransformInit creates it once a session opens or a frame arrives.
        /// </summary>
        [Obsolete]
        public BDewarping_ViewItemUserControl(BDewarping_ViewItemManager viewItemManager)
        {
            _count++;
            _viewItemManager = viewItemManager;
            InitializeComponent();

            _statusPicture.Visible = false;

            ClientControl.Instance.RegisterUIControlForAutoTheming(panelMain);
            ClientControl.Instance.RegisterUIControlForAutoTheming(_presetsMenuStrip);
            ClientControl.Instance.RegisterUIControlForAutoTheming(_labelCamName);

            _btnViews.Visible = true;
            _pictureBoxArrowDown.Visible = true;
            _panelViews.Visible = false;

            _errorCount = 0;
            m_dewarperConfig = new byte[5120];
            _errorRecoveryNeeded = false;
            _doProcessingCount = 0;
            _transform = null;
        }

        /// <summary>
        /// Runs at garbage collection, not at Close, so InstanceCount still includes closed
        /// controls until they are finalized.
        /// </summary>
        ~BDewarping_ViewItemUserControl()
        {
            _count--;
        }

        public static uint InstanceCount()
        {
            return _count;
        }

        private object _ResponseHandler(Message message, FQID destination, FQID sender)
        {
            if (_viewItemManager == null)
            {
                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": Transform", "Received message response without ViewItemManager Object");
                return null;
            }

            var responseData = message.Data as DriverResponseData;
            var syncObject = responseData.SyncObject as FQID;

            if (syncObject == null)
            {
                return null;
            }

            if (responseData == null)
            {
                return null;
            }

            if(!responseData.Success)
            {
                return null;
            }

            if (syncObject.ObjectId != _viewItemManager.SelectedCamera.FQID.ObjectId)
            {
                return null;
            }

            if (responseData.Response == null)
            {
                return null;
            }

            if (_viewItemManager.SelectedCamera.FQID != null)
            {
                string s = responseData.Response;
            }
            return null;
        }

        /// <summary>
        /// Wires both the stage panel and the overlay picture box to the same mouse handlers, so
        /// PTZ control still works while a status image covers the stage. Then it registers the
        /// message receivers; the two playback receivers are filtered with this item's
        /// WindowInformation.
        /// </summary>
        private void SetUpApplicationEventListeners()
        {
            _viewItemManager.PropertyChangedEvent += new EventHandler(ViewItemManagerPropertyChangedEvent);

            // register event-handler for on pointer(mouse) changed action.
            _dewarperStage.MouseDown += new MouseEventHandler(_dewarperStage_MouseDown);
            _dewarperStage.MouseUp += new MouseEventHandler(_dewarperStage_MouseUp);
            _dewarperStage.MouseMove += new MouseEventHandler(_dewarperStage_MouseMove);
            _dewarperStage.MouseWheel += new MouseEventHandler(_dewarperStage_MouseWheel);

            _dewarperStage.MouseDoubleClick += ViewItemUserControlMouseDoubleClick;

            _pictureBoxStage.MouseDown += new MouseEventHandler(_dewarperStage_MouseDown);
            _pictureBoxStage.MouseUp += new MouseEventHandler(_dewarperStage_MouseUp);
            _pictureBoxStage.MouseMove += new MouseEventHandler(_dewarperStage_MouseMove);
            _pictureBoxStage.MouseWheel += new MouseEventHandler(_dewarperStage_MouseWheel);

            _playbackTimeReceiver = EnvironmentManager.Instance.RegisterReceiver(PlaybackTimeChangedHandler, new PlaybackControllerFilter("SmartClient.PlaybackCurrentTimeIndication", WindowInformation));
            _playbackCommandReceiver = EnvironmentManager.Instance.RegisterReceiver(PlaybackCommandHandler, new PlaybackControllerFilter("SmartClient.PlaybackIndication", WindowInformation));
            _modeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ApplicationModeChangedMessage, new WindowFilter(MessageId.System.ModeChangedIndication, WindowInformation));
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangedIndicationHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
            // The preset-menu and snapshot messages reach every instance, and their handlers check
            // the message's screen point against this control's area.
            _ptzContextReceiver = EnvironmentManager.Instance.RegisterReceiver(PTZContextRequest, new MessageIdFilter("WelriZa.Client.BDewarping_Toolbar.ptz_preset_context"));
            _snapshotReceiver = EnvironmentManager.Instance.RegisterReceiver(SnapshotRequest, new MessageIdFilter("WelriZa.Client.BDewarping_Toolbar.snapshot"));
        }

        /// <summary>
        /// Undoes SetUpApplicationEventListeners. Removing a newly created delegate works because
        /// delegates compare equal when their target and method match. Each receiver field is set
        /// to null after it is unregistered.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            _viewItemManager.PropertyChangedEvent -= new EventHandler(ViewItemManagerPropertyChangedEvent);

            _dewarperStage.MouseDown -= new MouseEventHandler(_dewarperStage_MouseDown);
            _dewarperStage.MouseUp -= new MouseEventHandler(_dewarperStage_MouseUp);
            _dewarperStage.MouseMove -= new MouseEventHandler(_dewarperStage_MouseMove);
            _dewarperStage.MouseWheel -= new MouseEventHandler(_dewarperStage_MouseWheel);

            _pictureBoxStage.MouseDown -= new MouseEventHandler(_dewarperStage_MouseDown);
            _pictureBoxStage.MouseUp -= new MouseEventHandler(_dewarperStage_MouseUp);
            _pictureBoxStage.MouseMove -= new MouseEventHandler(_dewarperStage_MouseMove);
            _pictureBoxStage.MouseWheel -= new MouseEventHandler(_dewarperStage_MouseWheel);

            EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeReceiver);
            _playbackTimeReceiver = null;
            EnvironmentManager.Instance.UnRegisterReceiver(_playbackCommandReceiver);
            _playbackCommandReceiver = null;
            EnvironmentManager.Instance.UnRegisterReceiver(_modeChangedReceiver);
            _modeChangedReceiver = null;
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
            _themeChangedReceiver = null;
            EnvironmentManager.Instance.UnRegisterReceiver(_ptzContextReceiver);
            _ptzContextReceiver = null;
            EnvironmentManager.Instance.UnRegisterReceiver(_snapshotReceiver);
            _snapshotReceiver = null;
        }

        /// <summary>
        /// Order matters: listeners come first, then the fetch thread, then ModeHandler, which may
        /// prepare a playback source for the running thread to pick up. If a camera is already
        /// chosen, the property-changed handler runs directly to load preset 0 and the camera name.
        /// </summary>
        public override void Init()
        {
            _setPTZConfigAgain = true;
            SetUpApplicationEventListeners();
            // Start the _fetchThread
            _fetchThread = new Thread(this.BitmapFetchThread);
            _fetchThread.Start();

            // Update initial mode
            ModeHandler(WindowInformation.Mode);

            if (_viewItemManager.SelectedCamera != null)
            {
                ViewItemManagerPropertyChangedEvent(null, null);
            }
        }

        private delegate void doTransformInitDelegate();

        /// <summary>
        /// Creates and configures the engine for the selected camera. When called off the UI
        /// thread, Invoke blocks the caller until it has run there, where it can read the stage
        /// panel's Handle and change the view buttons. It resets the frame counter and rejects a
        /// missing or unsupported camera with an error text. It maps the mounting and model strings
        /// to engine enums, creates the engine only if none exists, and then applies preset 0's
        /// stored PTZ state when there is one.
        /// </summary>
        private void doTransformInit()
        {
            if (InvokeRequired == true)
            {
                Invoke(new doTransformInitDelegate(doTransformInit));
                return;
            }

            _doProcessingCount = 0;

            if (_viewItemManager.SelectedCamera == null)
            {
                ShowError("No valid configuration data found.", "No camera selected.");
                return;
            }

            if (!CameraHelper.IsIxdalinCamera(_viewItemManager.SelectedCamera.FQID))
            {
                ShowError("No valid configuration data found.", "Only Contoso panoramic cameras are supported.");
                return;
            }

            EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": Transform", "View Item Manager Mounting: " + _viewItemManager.Mounting);
            // Substring match on the manager's mounting text: 'Floor' is checked before 'Wall',
            // and text matching neither is treated as ceiling.
            if (_viewItemManager.Mounting.Contains("Floor"))
            {
                m_cameraMounting = E_AIOD_CameraMounting.AIOD_CM_FLOOR;
            }
            else if (_viewItemManager.Mounting.Contains("Wall"))
            {
                m_cameraMounting = E_AIOD_CameraMounting.AIOD_CM_WALL;
            }
            else
            {
                m_cameraMounting = E_AIOD_CameraMounting.AIOD_CM_CEILING;
            }

            // The 360 outdoor model is the default. A model string containing '180' selects the
            // 180 model; otherwise one containing '7000' selects the 360 indoor model. A string
            // holding both gives the 180 model because that check comes first.
            E_AIOD_CameraModel cameraModel = E_AIOD_CameraModel.AIOD_360_OUTDOOR;
            if (_viewItemManager.Model.Contains("180"))
            {
                cameraModel = E_AIOD_CameraModel.AIOD_180_MP;
                EnablePanoramicViews(false);
            }
            else
            {
                if(_viewItemManager.Model.Contains("7000"))
                {
                    cameraModel = E_AIOD_CameraModel.AIOD_360_INDOOR;
                }
                if(m_cameraMounting==E_AIOD_CameraMounting.AIOD_CM_WALL)
                {
                    EnablePanoramicViews(false);
                }
                else
                {
                    EnablePanoramicViews(true);
                }
            }
            EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": Transform", "Mounting enum: " + m_cameraMounting.ToString());

            //read properties camera model
            if (_transform == null)
            {
                // The engine looks up its content files in a folder beside this assembly's file,
                // built from the executing assembly's location.
                _transform = new Ixdalin_GPUDewarperAIO_dotNet.DSDK_AIO(true);

                string currentPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string resourcesPath = currentPath + @"\Resourcs\content\"; 
                _transform.SetContentPath(resourcesPath);
                try
                {
                    // Init binds the engine to the stage panel's window handle in PTZ mode. A
                    // false result or an access violation shows an error and tears the engine down
                    // through closeTransform, leaving _transform null so a later call can try
                    // again.
                    if (_transform.Init(_dewarperStage.Handle, E_AIOD_DewarpingMode.AIOD_DM_PTZ, cameraModel, m_cameraMounting) == false)
                    {
                        ShowError("Error while initializing the dewarping component.", "");
                        closeTransform();
                        return;
                    }
                }
                catch (Exception e)
                {
                    if (e is AccessViolationException)
                    {
                        ShowError("Error while initializing the dewarping component.", "");
                        closeTransform();
                        return;
                    }
                }
            }

            // Preset 0 carries the last PTZ state. A null or empty string leaves the engine at its
            // initial view.
            Preset preset = _viewItemManager.GetPreset(0);
            if(!string.IsNullOrEmpty(preset.Config))
            {
                m_dewarperConfig = Convert.FromBase64String(preset.Config);
                _transform.SetPTZConfig(m_dewarperConfig);
            }
        }

        /// <summary>
        /// Saves the engine's current PTZ state into preset 0, then destroys and disposes the
        /// engine, all under the mutex with a one-second wait. If the mutex is not obtained,
        /// nothing is saved or destroyed. The forced collections and the finalizer wait run whether
        /// or not the mutex was obtained.
        /// </summary>
        private void closeTransform()
        {
            try
            {
                if (_transformMutex.WaitOne(1000))
                {
                    if (_transform != null)
                    {
                        Preset preset = _viewItemManager.GetPreset(0);
                        // State is read only from an initialized engine; an uninitialized one is
                        // just dropped without touching preset 0.
                        if (_transform.IsInit() == true)
                        {
                            _transform.GetPTZConfig(m_dewarperConfig);
                            preset.Config = Convert.ToBase64String(m_dewarperConfig);
                            _viewItemManager.SetPreset(preset, 0);
                        }
                        preset = null;

                        if (_transform.IsInit() == true)
                        {
                            _transform.Destroy();
                            _transform.Dispose();
                        }
                        _transform = null;
                    }

                    _errorRecoveryNeeded = false;
                    _transformMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                _transformMutex.ReleaseMutex();
            }
            GC.Collect();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Saves the PTZ state to preset 0 first, while the engine still exists; with no engine,
        /// the buffer's current bytes are stored. It then stops the fetch thread and both sessions,
        /// unregisters listeners and destroys the engine. _viewItemManager is cleared last, so no
        /// handler may use it after Close.
        /// </summary>
        public override void Close()
        {
            Preset preset = _viewItemManager.GetPreset(0);
            if ((_transform != null) && (_transform.IsInit() == true))
            {
                _transform.GetPTZConfig(m_dewarperConfig);
            }
            preset.Config = Convert.ToBase64String(m_dewarperConfig);
            _viewItemManager.SetPreset(preset, 0);

            // With _stop set, BitmapFetchThread leaves its loop on its next pass and closes its
            // own source.
            _stop = true;
            _stopLive = true;
            _stopPlayback = true;
            // If the engine is initialized, CloseLiveSession closes it through closeTransform,
            // which saves preset 0 again and leaves _transform null for the check below.
            CloseLiveSession();
            // Waits up to about 1.2 seconds for the fetch thread to drop its source.
            ClosePlaybackSession();
            RemoveApplicationEventListeners();
            if (_transform != null)
            {
                if (_transform.IsInit() == true)
                {
                    _transform.Destroy();
                    _transform.Dispose();
                }
                _transform = null;
            }
            m_dewarperConfig = null;
            _viewItemManager = null;
        }

        public override bool ShowToolbar
        {
            get { return true; }
        }

        /// <summary>
        /// Stores the timeline's current time for the fetch thread; the message data is cast
        /// directly to DateTime.
        /// </summary>
        private object PlaybackTimeChangedHandler(Message message, FQID dest, FQID sender)
        {
            DateTime time = (DateTime)message.Data;

            _nextToFetchTime = time;

            return null;
        }

        /// <summary>
        /// Translates the client's playback command strings. Step and jump commands become a
        /// pending _nextCommand, while Play, PlayForward, PlayReverse and PlayStop only change
        /// _mode. Unknown strings and messages without PlaybackCommandData are ignored.
        /// </summary>
        private object PlaybackCommandHandler(Message message, FQID dest, FQID sender)
        {
            PlaybackCommandData data = message.Data as PlaybackCommandData;

            if (data != null)
            {
                switch (data.Command)
                {
                    case "Begin":
                        _nextCommand = MyPlayCommand.Start;
                        break;
                    case "End":
                        _nextCommand = MyPlayCommand.End;
                        break;
                    case "Previous":
                        _nextCommand = MyPlayCommand.PrevFrame;
                        break;
                    case "Next":
                        _nextCommand = MyPlayCommand.NextFrame;
                        break;
                    case "PreviousSequence":
                        _nextCommand = MyPlayCommand.PrevSequence;
                        break;
                    case "NextSequence":
                        _nextCommand = MyPlayCommand.NextSequence;
                        break;
                    case "Play":
                    case "PlayForward":
                        _mode = "Forward";
                        break;
                    case "PlayReverse":
                        _mode = "Reverse";
                        break;
                    case "PlayStop":
                        _mode = "Stop";
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reopens the sessions that fit the new application mode through ModeHandler.
        /// </summary>
        private object ApplicationModeChangedMessage(Message message, FQID destination, FQID sender)
        {
            Mode newMode = (Mode)message.Data;
            ModeHandler(newMode);
            return null;
        }

        private object ThemeChangedIndicationHandler(Message message, FQID destination, FQID source)
        {
            Selected = Selected; // Trick to cause the control to refresh colors
            return null;
        }

        /// <summary>
        /// The message carries a screen point and reaches every instance. Only the one whose
        /// on-screen rectangle strictly contains the point, edges excluded, opens its preset menu
        /// there.
        /// </summary>
        private object PTZContextRequest(Message message, FQID destination, FQID source)
        {
            var loc = (Point)message.Data;

            var p = PointToScreen(Location);

            if ((loc.X < p.X + Width) && (loc.X > p.X) && (loc.Y < p.Y + Height) && (loc.Y > p.Y))
            {
                presetsContextMenu(loc);
            }
            return null;
        }
        /// <summary>
        /// Closes any open playback or live session, resets _mode to Stop, then opens what the new
        /// mode needs. Live mode opens a live source. Playback starts in Forward mode and prepares
        /// a playback source. Setup opens neither. Each of the three modes sets a 10 ms
        /// fetch-thread pause.
        /// </summary>
        private void ModeHandler(Mode newMode)
        {
            if (_bitmapVideoSource != null)
                ClosePlaybackSession();

            if (_bitmapLiveSource != null)
                CloseLiveSession();
            _mode = "Stop";
            switch (newMode)
            {
                case Mode.ClientLive:
                    OpenLiveSession();
                    _sleepTime = 10;

                    break;
                case Mode.ClientPlayback:
                    _mode = "Forward";
                    OpenPlaybackSession();
                    _sleepTime = 10;

                    break;
                case Mode.ClientSetup:
                    _sleepTime = 10;
                    break;
            }
        }

        /// <summary>
        /// Prepares a playback source for the selected camera and hands it to the fetch thread
        /// through _bitmapVideoSourceNext. The engine is created here only if none exists, no error
        /// recovery is pending and the mutex comes within a second. Width and height start at 0;
        /// OnResizePictureBox supplies a size once the source is in use. Setting _nextToFetchTime
        /// to now makes the thread fetch the frame at or before the current time straight away.
        /// </summary>
        private void OpenPlaybackSession()
        {
            _bitmapHWDecodingContent = "";
            if (_viewItemManager.SelectedCamera != null)
            {
                _selectedItem = Configuration.Instance.GetItem(_viewItemManager.SelectedCamera.FQID);
                if (_selectedItem != null)
                {
                    if (_transform == null && _errorRecoveryNeeded == false && _transformMutex.WaitOne(1000) == true)
                    {
                        doTransformInit();
                        _transformMutex.ReleaseMutex();
                    } 
                    if (_transform != null && _transform.IsInit() == true)
                    {
                        _transform.SetPTZConfig(m_dewarperConfig);
                    }
                    _labelCamName.Text = _selectedItem.Name;
                    // The lock keeps the fetch thread from swapping in the source before width,
                    // height and aspect settings are applied.
                    lock (_bitmapVideoSourceNextLock)
                    {
                        _bitmapVideoSourceNext = new BitmapVideoSource(_selectedItem);
                        _bitmapVideoSourceNext.Width = 0;
                        _bitmapVideoSourceNext.Height = 0;
                        _bitmapVideoSourceNext.SetKeepAspectRatio(true, true);
                    }
                    _nextToFetchTime = DateTime.UtcNow;
                    _stopPlayback = false;
                }
            }
        }

        /// <summary>
        /// Asks the fetch thread to release the playback source and polls every 100 ms. The counter
        /// is checked after each sleep and breaks when count is 11, so the wait ends after 12
        /// sleeps, about 1.2 seconds, even if the source is still set.
        /// </summary>
        private void ClosePlaybackSession()
        {
            _stopPlayback = true;
            int count = 0;
            while (_bitmapVideoSource != null)
            {
                System.Threading.Thread.Sleep(100);
                if (count++ > 10)
                {
                    // possible deadlock, give up
                    break;
                }
            }
        }

        /// <summary>
        /// Opens a YUV420 live source for the selected camera and shows a status text until the
        /// first dewarped frame hides it. The engine is created here only if the mutex comes within
        /// 10 ms; otherwise the live handler creates it on a later frame. Handlers are attached
        /// before Init and LiveModeStart. Communication errors only show a message; out-of-memory
        /// errors, including a native bad_alloc message, close the session; other errors show their
        /// text.
        /// </summary>
        private void OpenLiveSession()
        {
            if (_viewItemManager.SelectedCamera != null)
            {
                try
                {
                    _selectedItem = Configuration.Instance.GetItem(_viewItemManager.SelectedCamera.FQID);
                    if (_selectedItem != null)
                    {
                        ShowError("Initializing connection.", "");
                       if (_transformMutex.WaitOne(10) == true)
                        {
                            doTransformInit();
                            _transformMutex.ReleaseMutex();
                        }

                        _bitmapLiveSource = new BitmapLiveSource(_selectedItem, BitmapFormat.YUV420);
                        _bitmapLiveSource.LiveContentEvent += new EventHandler(BitmapLiveSourceLiveContentEvent);
                        _bitmapLiveSource.LiveStatusEvent += new EventHandler(BitmapLiveSourceLiveStatusEvent);
                        _bitmapLiveSource.Width = 0;
                        _bitmapLiveSource.Height = 0;
                        _bitmapLiveSource.SetKeepAspectRatio(true, true);
                        _bitmapLiveSource.Init();
                        _bitmapLiveSource.LiveModeStart = true;
                        _stopLive = false;
                    }
                }
                catch (Exception e)
                {
                    if (e is CommunicationMIPException)
                    {
                        ShowError("Connection lost to server ...", "");
                    }
                    else if (e is OutOfMemoryException)
                    {
                        ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                        CloseLiveSession();
                    }
                    else if (e.Message.Contains("std::bad_alloc"))
                    {
                        ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                        CloseLiveSession();
                    }
                    else
                    {
                        ShowError(e.Message, "");
                    }
                }
            }
            else
            {
                ShowError("No camera selected.", "");
            }
        }

        private void BitmapLiveSourceLiveStatusEvent(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(BitmapLiveSourceLiveStatusEvent), new object[] { sender, e });
                return;
            }
        }

        /// <summary>
        /// Detaches both handlers before stopping and closing the live source. It then closes an
        /// initialized engine through closeTransform, which also saves the engine's PTZ state into
        /// preset 0.
        /// </summary>
        private void CloseLiveSession()
        {
            _stopLive = true;
            if (_bitmapLiveSource != null)
            {
                _bitmapLiveSource.LiveContentEvent -= BitmapLiveSourceLiveContentEvent;
                _bitmapLiveSource.LiveStatusEvent -= BitmapLiveSourceLiveStatusEvent;
                _bitmapLiveSource.LiveModeStart = false;
                _bitmapLiveSource.Close();
                _bitmapLiveSource = null;
            }
            if ((_transform != null) && (_transform.IsInit() == true))
            {
                closeTransform();
            }
        }
        /// <summary>
        /// Thread that continuously fetches the next image to be displayed. It will fetch based on the next command received (buttons) or
        /// based on the next time to be displayed (time received via signal from main application)
        /// </summary>
        private void BitmapFetchThread()
        {
            // Set after any failure. The pass then ends with a 3-second sleep instead of the
            // normal pause, until a swapped-in source initializes and clears the flag.
            bool asyncLoadAfterError = false;
            try
            {
                while (!_stop)
                {
                    // An extra 400 ms wait is added only when the configured pause exceeds 100 ms.
                    if (_sleepTime > 100)
                        System.Threading.Thread.Sleep(400);

                    try
                    {
                        // When playback is stopping, this closes the source and, if there was one,
                        // the engine, then clears pending commands and times so nothing stale runs
                        // when playback reopens.
                        if (_stopPlayback)
                        {
                            if (_bitmapVideoSource != null)
                            {
                                _bitmapVideoSource.Close();
                                closeTransform();
                            }
                            _bitmapVideoSource = null;
                            _nextCommand = MyPlayCommand.None;
                            _nextToFetchTime = DateTime.MinValue;
                        }

                        // Adopts a newly prepared or parked source. The old one is closed inside
                        // the lock, the new one is initialized for YUV420 outside it, and the
                        // overlay text is cleared.
                        if (_bitmapVideoSourceNext != null)
                        {
                            lock (_bitmapVideoSourceNextLock)
                            {
                                if (_bitmapVideoSource != null)
                                {
                                    _bitmapVideoSource.Close();
                                }
                                _bitmapVideoSource = _bitmapVideoSourceNext;
                                _bitmapVideoSourceNext = null;
                            }
                            _bitmapVideoSource.Init(0, 0, BitmapFormat.YUV420);
                            ShowError("", "");
                            asyncLoadAfterError = false;
                        }

                        // Applies a pending resize. When the engine dewarps on the CPU, integer
                        // division rounds both sides down to a multiple of 4, so 1023 x 577
                        // becomes 1020 x 576.
                        if (_bitmapVideoSource != null && _setResolution == true)
                        {
                            if (_transform != null && _transform.IsInit()==true && _transform.UseGPU() == false)
                            {
                                _newWidth = _newWidth / 4 * 4;
                                _newHeight = _newHeight / 4 * 4;
                            }
                            _bitmapVideoSource.Width = _newWidth;
                            _bitmapVideoSource.Height = _newHeight;
                            _bitmapVideoSource.SetWidthHeight();
                            _setResolution = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while preparing the source shows a message and parks the
                        // source in _bitmapVideoSourceNext. Pending commands and times are
                        // dropped, and the source is reinitialized after the 3-second pause.
                        if (e is CommunicationMIPException)
                        {
                            ShowError("Connection lost to server ...", "");
                        }
                        else if (e is OutOfMemoryException)
                        {
                            ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                        }
                        else
                        {
                            if (e.Message.Contains("std::bad_alloc"))
                            {
                                ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                            }
                            ShowError(e.Message, "");
                        }
   
                        asyncLoadAfterError = true;
                        // Bitmap file no longer usable 
                        _bitmapVideoSourceNext = _bitmapVideoSource;
                        _bitmapVideoSource = null;
                        _nextCommand = MyPlayCommand.None;
                        _nextToFetchTime = DateTime.MinValue;
                    }

                    if (asyncLoadAfterError)
                        System.Threading.Thread.Sleep(3000);
                    else
                    {
                        // Button commands run only while this item is selected, a source is open
                        // and no frame is in flight. GetNext is cast with as, so a result of
                        // another type counts as no frame.
                        if (Selected && _nextCommand != MyPlayCommand.None && _bitmapVideoSource != null && _requestInProgress == false)
                        {
                            try
                            {
                                BitmapData bitmapData = null;
                                switch (_nextCommand)
                                {
                                    case MyPlayCommand.Start:
                                        bitmapData = _bitmapVideoSource.GetBegin();
                                        break;
                                    case MyPlayCommand.End:
                                        bitmapData = _bitmapVideoSource.GetEnd();
                                        break;
                                    case MyPlayCommand.PrevSequence:
                                        bitmapData = _bitmapVideoSource.GetPreviousSequence();
                                        break;
                                    case MyPlayCommand.NextSequence:
                                        bitmapData = _bitmapVideoSource.GetNextSequence();
                                        break;
                                    case MyPlayCommand.PrevFrame:
                                        bitmapData = _bitmapVideoSource.GetPrevious();
                                        break;
                                    case MyPlayCommand.NextFrame:
                                        bitmapData = _bitmapVideoSource.GetNext() as BitmapData;
                                        break;
                                }
                                if (bitmapData != null)
                                {
                                    // After the frame is shown, the client timeline is told to go
                                    // to the frame's time, so the timeline follows the step taken
                                    // here. The frame is then disposed.
                                    ShowBitmap(bitmapData);
                                    _bitmapHWDecodingContent = bitmapData?.HardwareDecodingStatus.ToString();
                                    EnvironmentManager.Instance.PostMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData() { Command = "Goto", DateTime = bitmapData.DateTime }));
                                    bitmapData.Dispose();
                                }
                            }
                            catch (Exception e)
                            {
                                if (e is CommunicationMIPException)
                                {
                                    ShowError("Connection lost to server ...", "");
                                }
                                else if (e is OutOfMemoryException)
                                {
                                    ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                                }
                                else
                                {
                                    ShowError(e.Message, "");
                                }
                                // Unlike a success, continue skips resetting _nextCommand. The
                                // same command therefore runs again once the parked source is
                                // reinitialized on the next pass.
                                asyncLoadAfterError = true;
                                // Bitmap file no longer usable 
                                _bitmapVideoSourceNext = _bitmapVideoSource;
                                _bitmapVideoSource = null;
                                continue;
                            }

                            _nextCommand = MyPlayCommand.None;
                        }
                        // Time-driven fetch. It runs when the requested time differs from the
                        // shown frame or a redraw is forced, and the requested value is taken and
                        // cleared before the request.
                        if (_nextToFetchTime != DateTime.MinValue)
                        {
                            if (_nextToFetchTime != _currentShownTime || _redisplay == true)
                            {
                                if (_bitmapVideoSource != null && _requestInProgress == false)
                                {
                                    DateTime dateTime = _nextToFetchTime;
                                    // Local times are converted to UTC; Utc and Unspecified values
                                    // pass through unchanged.
                                    DateTime timeUtc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime;
                                    bool fastPlaybackControl = (_currentTimeInformation != null)
                                        ? _currentTimeInformation.NextTime > timeUtc && _currentTimeInformation.PreviousTime < timeUtc
                                        : false;
                                    _nextToFetchTime = DateTime.MinValue;
                                    try
                                    {
                                        // When paused, the source is first positioned at the time
                                        // in the Reverse direction, then the frame at or before
                                        // that time is read.
                                        if (_mode == "Stop")
                                            _bitmapVideoSource.GoTo(timeUtc, "Reverse");
                                        BitmapData bitmapData = _bitmapVideoSource.GetAtOrBefore(timeUtc) as BitmapData;
                                        // Gives a frame without a known predecessor a previous
                                        // time, so the window in _currentTimeInformation has a
                                        // lower bound. For a request at T and a frame at T−5 ms,
                                        // T−10 ms is earlier than the frame and becomes the
                                        // previous time. For a frame at T−50 ms it is not earlier,
                                        // so the frame's own time is used.
                                        if (bitmapData != null && !bitmapData.IsPreviousAvailable)
                                        {
                                            if (timeUtc - TimeSpan.FromMilliseconds(10) < bitmapData.DateTime)
                                                bitmapData.PreviousDateTime = timeUtc - TimeSpan.FromMilliseconds(10);
                                            else
                                                bitmapData.PreviousDateTime = bitmapData.DateTime;
                                        }
                                        if (bitmapData != null)
                                        {
                                            ShowBitmap(bitmapData);
                                            bitmapData.Dispose();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        if (e is CommunicationMIPException)
                                        {
                                            ShowError("Connection lost to server ...", "");
                                        }
                                        else if (e is OutOfMemoryException)
                                        {
                                            ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                                        }
                                        else
                                        {
                                            ShowError(e.Message, "");
                                        }
                                        asyncLoadAfterError = true;
                                        // Bitmap file no longer usable 
                                        _bitmapVideoSourceNext = _bitmapVideoSource;
                                        _bitmapVideoSource = null;
                                    }
                                }
                            }
                        }
                        // Normal pause between passes; after an error the 3-second sleep takes its
                        // place.
                        System.Threading.Thread.Sleep(_sleepTime);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Runs when the loop ends or an exception escapes it. This thread closes its own
            // source, and clears _fetchThread.
            if (_bitmapVideoSource != null)
            {
                _bitmapVideoSource.Close();
                _bitmapVideoSource = null;
            }
            _fetchThread = null;
        }

        private delegate void ShowErrorDelegate(string errorText,string detailText);

        /// <summary>
        /// Stage warning! Can be called by running thread - must be sensitive for running on the form thread!
        /// </summary>
        private void ShowError(string errorText,string detailText)
        {
            // BeginInvoke queues the drawing on the UI thread and returns at once, so worker
            // threads never wait for the UI.
            if (InvokeRequired == true)
            {
                BeginInvoke(new ShowErrorDelegate(ShowError), new object[] { errorText,detailText });
                return;
            }
            // Shows the overlay box and hides the views arrow; ShowGPUStage reverses both after a
            // successful dewarp.
            _pictureBoxStage.Visible = true;
            _pictureBoxArrowDown.Visible = false;

            // Text is drawn in theme colours on a bitmap the size of the overlay box: the message
            // at (20, 20) and, when a detail is given, the detail at (20, 40).
            Bitmap newBitmap = new Bitmap(_pictureBoxStage.Width, _pictureBoxStage.Height);
            Graphics g = Graphics.FromImage(newBitmap);
            SolidBrush backBrush = new SolidBrush(ClientControl.Instance.Theme.BackgroundColor);
            SolidBrush textBrush = new SolidBrush(ClientControl.Instance.Theme.TextColor);
            g.FillRectangle(backBrush, 0, 0, newBitmap.Width, newBitmap.Height);
            g.DrawString(errorText, new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10.0F), textBrush, new PointF(20F, 20F));
            if (!string.IsNullOrEmpty(detailText))
            {
                g.DrawString(detailText, new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10.0F), textBrush, new PointF(20F, 40F));
            }
            g.Dispose();

            // new Bitmap(image, size) makes a copy scaled to pictureBox's size, so the drawing
            // bitmap can be disposed right after.
            _pictureBoxStage.Image = new Bitmap(newBitmap, pictureBox.Size);

            newBitmap.Dispose();
            backBrush.Dispose();
            textBrush.Dispose();
        }

        /// <summary>
        /// Trigger the transformation
        /// </summary>
        private void ShowBitmap(BitmapData bitmapData)
        {
            // Skips a frame whose time lies strictly inside the window of the frame already shown,
            // unless a redraw is forced. With previous 10.000 s and next 10.040 s, a frame at
            // 10.020 s is skipped and only the device information is resent. The caller still
            // disposes the frame.
            if (_redisplay == false && _currentTimeInformation != null && (_currentTimeInformation.PreviousTime < bitmapData.DateTime && _currentTimeInformation.NextTime > bitmapData.DateTime))
            {
                if (Selected)
                    EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), null, _viewItemManager.FQID);
                return; // the timebase has no new information relative to the device, current image is up to date
            }
            // Keeping the frame's own time here means a later _redisplay makes the fetch thread
            // reload and redraw this same frame. This is how mouse, view and preset changes appear
            // while paused.
            _nextToFetchTime = bitmapData.DateTime;
            _currentTimeInformation = new PlaybackTimeInformationData()
            {
                Item = _selectedItem.FQID,
                CurrentTime = bitmapData.DateTime,
                NextTime = bitmapData.NextDateTime,
                PreviousTime = bitmapData.PreviousDateTime
            };
            // Device information goes to this item's manager only while the item is selected.
            if (Selected)
                EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), null, _viewItemManager.FQID);
            // While this flag is set, the fetch thread starts no new request. DewarpBitmap clears
            // the flag when it finishes.
            _requestInProgress = true;

            DewarpBitmap(bitmapData);
        }

        /// <summary>
        /// Trigger the transformation
        /// </summary>
        private void DewarpBitmap(BitmapData bitmapContent)
        {
            // Draws only a new frame time or a forced redraw. Either way, the shown time is
            // updated and the request flag is cleared at the end.
            if (bitmapContent.DateTime != _currentShownTime || _redisplay == true)
            {
                _redisplay = false;
                // Load content
                if (_transform == null)
                {
                    // Creates the engine on demand before the first frame is fed to it.
                    doTransformInit();
                }

                // I420 layout: the Y plane, then U, then V in one contiguous array. If each plane
                // is stride times height bytes with strides 1920 and 960 at 1920 x 1080, that is
                // 2,073,600 + 518,400 + 518,400 = 3,110,400 bytes.
                byte[] planeYBytes = bitmapContent.GetPlaneBytes(0);
                byte[] planeUBytes = bitmapContent.GetPlaneBytes(1);
                byte[] planeVBytes = bitmapContent.GetPlaneBytes(2);

                byte[] bytes = new byte[planeYBytes.Length + planeUBytes.Length + planeVBytes.Length];
                System.Array.Copy(planeYBytes, 0, bytes, 0, planeYBytes.Length);
                System.Array.Copy(planeUBytes, 0, bytes, planeYBytes.Length, planeUBytes.Length);
                System.Array.Copy(planeVBytes, 0, bytes, planeYBytes.Length + planeUBytes.Length, planeVBytes.Length);
                // Pinning stops the garbage collector from moving the array while the engine reads
                // it through the raw pointer. The handle is freed right after doProcessing
                // returns.
                System.Runtime.InteropServices.GCHandle bytesHandle = System.Runtime.InteropServices.GCHandle.Alloc(bytes, System.Runtime.InteropServices.GCHandleType.Pinned);
                IntPtr scan0 = bytesHandle.AddrOfPinnedObject();

                doProcessing(scan0, bitmapContent.GetPlaneWidth(0), bitmapContent.GetPlaneHeight(0), bitmapContent.GetPlaneStride(0), bitmapContent.GetPlaneStride(1),true);
                bytesHandle.Free();
                bitmapContent.Dispose();
            }

            _currentShownTime = bitmapContent.DateTime;
            _requestInProgress = false;
        }

        /// <summary>
        /// Do the actual image processing
        /// </summary>
        private delegate int doProcessingDelegate(IntPtr scan0, int width, int height, int stride, int strideUV, bool yuv);
        /// <summary>
        /// Feeds one frame to the engine and dewarps it. Returns -1 when there is no engine or
        /// AddFrame fails or throws, and -2 when Dewarp fails. Returns 0 on success, and also when
        /// the engine exists but is not initialized, in which case nothing is drawn. The yuv flag
        /// selects I420 with separate Y and UV strides, or RGBA with one stride.
        /// </summary>
        private int doProcessing(IntPtr scan0, int width, int height, int stride, int strideUV=0, bool yuv = true)
        {
            if (_transform == null)
            {
                return -1;
            }

            // Comparing with _lastWidth makes the input size be logged once per width change
            // rather than once per frame.
            if (_lastWidth != width)
            {
                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": doProcessing", "InputImageSize: " +
                    width.ToString() + "x" + height.ToString() + "px");
                _lastWidth = width;
            }

            if (_transform.IsInit() == true)
            {
                _doProcessingCount++;
                try
                {
                    if (yuv == true) //yuv
                    {
                        if (_transform.AddFrame(scan0, (uint)width, (uint)height, (uint)stride, (uint)strideUV, E_AIOD_ColorFormat.I420) == false)
                        {
                            EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": doProcessing - GPU I420", "transform AddFrame failed");
                            return -1;
                        }
                    }
                    else //rgb
                    {
                        if (_transform.AddFrame(scan0, (uint)width, (uint)height, (uint)stride, 0, E_AIOD_ColorFormat.RGBA) == false)
                        {
                            EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": doProcessing - GPU RGBA", "transform AddFrame failed");
                            return -1;
                        }
                    }
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": AddFrame: ", e.Message);
                    return -1;
                }

                // A successful dewarp hides the overlay and updates the decoder label through
                // ShowGPUStage.
                if (_transform.Dewarp() == true)
                {
                    ShowGPUStage(true, _bitmapHWDecodingContent);
                }
                else
                {
                    return -2;
                }

                // The saved PTZ state is applied once more after the first successful dewarp that
                // follows Init.
                if (_setPTZConfigAgain)
                {
                    _transform.SetPTZConfig(m_dewarperConfig);
                    _setPTZConfigAgain = false;
                }
            }
            return 0;
        }

        /// <summary>
        /// Updates the label and overlay on the UI thread. The label gets ' | NVIDIA' or ' | Intel'
        /// when the status mentions either in any letter case; otherwise the whole status text is
        /// appended. With showStage true, the overlay is hidden and the warning icon appears unless
        /// the status contains 'hardware', which is matched case-sensitively.
        /// </summary>
        private void ShowGPUStage(bool showStage,string bitmapHWDecodingContent)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new ShowGPUStageDelegate(ShowGPUStage), new object[] { showStage, bitmapHWDecodingContent });
                return;
            }
            string decoderText = bitmapHWDecodingContent;
            if (bitmapHWDecodingContent.ToLower().Contains("nvidia"))
            {
                decoderText = " | NVIDIA";
            }
            else if (bitmapHWDecodingContent.ToLower().Contains("intel"))
            {
                decoderText = " | Intel";
            }
            _labelCamName.Text = _selectedItem.Name + decoderText;
            if (showStage == true)
            {
                _pictureBoxStage.Visible = false;
                _pictureBoxArrowDown.Visible = true;
                if (bitmapHWDecodingContent.Contains("hardware"))
                {
                    _statusPicture.Visible = false;
                }
                else
                {
                    _statusPicture.Visible = true;
                }
            }
            else
            {
                _pictureBoxStage.Visible = true;
                _pictureBoxArrowDown.Visible = false;
                _statusPicture.Visible = false;
            }
        }

        private delegate void ShowGPUStageDelegate(bool showStage, string decodingStatus);

        /// <summary>
        /// Handles each live frame on the thread that raises the event. Frames are dropped right
        /// after an error, while a previous frame is still processing, while live is stopping, or
        /// while pictureBox has zero width or height.
        /// </summary>
        private void BitmapLiveSourceLiveContentEvent(object sender, EventArgs e)
        {
            if (_skipNext == true)
            {
                _skipNext = false;
                EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Skipping Frame");
                return;
            }
            if (m_isProcessing == true)
            {
                EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Skipping Frame - processing still previous frame");
                return;
            }

            try
            {
                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Start processing");
                // The flag is cleared at the end of the method, also after a caught exception, so
                // one failed frame does not block later ones.
                m_isProcessing = true;
                LiveContentEventArgs liveArgs = e as LiveContentEventArgs;
                if (liveArgs != null)
                {
                    if (liveArgs.LiveContent != null)
                    {
                        LiveSourceBitmapContent bitmapContent = liveArgs.LiveContent as LiveSourceBitmapContent;
                        if (bitmapContent != null)
                        {
                            if (_stopLive == true || pictureBox.Width == 0 || pictureBox.Height == 0)
                            {
                                bitmapContent.Dispose();
                            }
                            else
                            {
                                // Lazy engine creation happens under the mutex. If the mutex is
                                // not obtained within a second, the frame is still processed, and
                                // doProcessing returns -1 when there is no engine.
                                if (_transformMutex.WaitOne(1000) == true)
                                {
                                    if (_transform == null && _errorRecoveryNeeded == false)
                                    {
                                        EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Init transformation");
                                        doTransformInit();
                                        EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Init transform donee");
                                    }
                                    _transformMutex.ReleaseMutex();
                                }

                                // Refreshes and logs the decoder status when the frame count is a
                                // multiple of 100. doTransformInit resets the count to 0, so the
                                // first frame after each engine start refreshes it.
                                if (_doProcessingCount % 100 == 0)
                                {

                                    EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceLiveContentEvent", "BitmapContent: " + bitmapContent.HardwareDecodingStatus + " - ImageFormat: " + bitmapContent.Format.ToString()
                                        + " Image provider: " + bitmapContent.HardwareDecodingStatus);
                                    _bitmapHWDecodingContent = bitmapContent.HardwareDecodingStatus;
                                }
                                
                                // Same plane concatenation and pinning as in DewarpBitmap,
                                // producing one I420 buffer for doProcessing.
                                byte[] planeYBytes = bitmapContent.GetPlaneBytes(0);
                                byte[] planeUBytes = bitmapContent.GetPlaneBytes(1);
                                byte[] planeVBytes = bitmapContent.GetPlaneBytes(2);

                                byte[] bytes = new byte[planeYBytes.Length + planeUBytes.Length + planeVBytes.Length];
                                System.Array.Copy(planeYBytes, 0, bytes, 0, planeYBytes.Length);
                                System.Array.Copy(planeUBytes, 0, bytes, planeYBytes.Length, planeUBytes.Length);
                                System.Array.Copy(planeVBytes, 0, bytes, planeYBytes.Length + planeUBytes.Length, planeVBytes.Length);

                                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Pinning Array");
                                System.Runtime.InteropServices.GCHandle bytesHandle = System.Runtime.InteropServices.GCHandle.Alloc(bytes, System.Runtime.InteropServices.GCHandleType.Pinned);
                                IntPtr scan0 = bytesHandle.AddrOfPinnedObject();

                                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": BitmapLiveSourceContentEvent", "Processing yuv");
                                int returnCode = doProcessing(scan0, bitmapContent.GetPlaneWidth(0), bitmapContent.GetPlaneHeight(0), bitmapContent.GetPlaneStride(0), bitmapContent.GetPlaneStride(1), true);
                                
                                // Debug dump: the raw Y, U and V planes are written in that order
                                // to a .yuv file named after the camera and the local time, in the
                                // snapshot folder, only when that folder exists. The flag is
                                // cleared either way, so one frame at most is written per request.
                                if(_yuvDebug==true)
                                {
                                    string yuvFilename = _viewItemManager.SelectedCamera.Name + "_" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss.fff") + ".yuv";
                                    if (Directory.Exists(BDewarping_OptionsDialogPlugin.SnapshotPath))
                                    {
                                        FileStream fs = new FileStream(BDewarping_OptionsDialogPlugin.SnapshotPath + "\\" + yuvFilename, FileMode.Create, FileAccess.Write);
                                        fs.Write(planeYBytes, 0, planeYBytes.Length);
                                        fs.Write(planeUBytes, 0, planeUBytes.Length);
                                        fs.Write(planeVBytes, 0, planeVBytes.Length);
                                        fs.Close();
                                    }
                                    _yuvDebug = false;
                                }

                                bytesHandle.Free();
                                // Any non-zero result, -1 or -2, makes the next live frame be
                                // skipped.
                                if (returnCode != 0)
                                {
                                    EnvironmentManager.Instance.Log(true, BDewarping_Definition.StaticName + ": BitmapLiveSourceLiveContentEvent", "Error: in YUV transformation");
                                    _skipNext = true;
                                }

                                bitmapContent.Dispose();
                            }
                        }
                    }
                    else if (liveArgs.Exception != null)
                    {
                        // A live event with no content but with an exception. Out-of-memory
                        // conditions, including a native bad_alloc message, close the live
                        // session; other exceptions only show their text.
                        if (liveArgs.Exception is CommunicationMIPException)
                        {
                            ShowError("Connection lost to server ...", "");
                        }
                        else if (liveArgs.Exception is OutOfMemoryException)
                        {
                            ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                            CloseLiveSession();
                        }
                        else if (liveArgs.Exception.Message.Contains("std::bad_alloc"))
                        {
                            ShowError("The process ran out of memory - please reduce the number of active plug-ins.", "");
                            CloseLiveSession();
                        }
                        else
                        {
                            ShowError(liveArgs.Exception.Message, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors while handling a frame are shown in the platform's exception
                // dialog.
                EnvironmentManager.Instance.ExceptionDialog("BitmapLiveSourceLiveContentEvent", ex);
            }
            m_isProcessing = false;
        }

        /// <summary>
        /// Update UI image from playback mode button or slider
        /// </summary>
        private void OnScrollChange(object sender, ScrollEventArgs e)
        {
            // Only when paused, this asks the fetch thread to redraw the frame already shown.
            if (_mode == "Stop")
            {
                _nextToFetchTime = _currentShownTime;
                _redisplay = true;
            }
        }

        /// <summary>
        /// Handler for OnResize
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            // StageChange lets the engine adapt to the new panel size. It runs under the mutex
            // with a one-second wait and is skipped if the mutex stays busy.
            if (_transform != null)
            {
                if (_transformMutex.WaitOne(1000) == true)
                {
                    if (_transform.IsInit() == true)
                    {
                        _transform.StageChange();
                    }
                    _transformMutex.ReleaseMutex();
                }
            }

            // When paused, the frame already shown is fetched and drawn again at the new size.
            if (_mode == "Stop")
            {
                _nextToFetchTime = _currentShownTime;
                _redisplay = true;
            }
        }

        /// <summary>
        /// Uses the same screen-point test as PTZContextRequest. The snapshot is taken under the
        /// engine mutex and only from an initialized engine. The file is named after the camera and
        /// the local time, with hyphens instead of colons, which Windows file names cannot contain.
        /// It is saved as PNG or JPEG according to the options plugin. A missing folder or a failed
        /// save is reported in a message box.
        /// </summary>
        private object SnapshotRequest(Message message, FQID destination, FQID sender)
        {
            var loc = (Point)message.Data;

            var p = PointToScreen(Location);

            if ((loc.X < p.X + Width) && (loc.X > p.X) && (loc.Y < p.Y + Height) && (loc.Y > p.Y))
            {
                if (_transform != null)
                {
                    if (_transformMutex.WaitOne(1000))
                    {
                        if (_transform.IsInit() == true)
                        {
                            Bitmap bitmap = GetImage();
                            string filename = _viewItemManager.SelectedCamera.Name + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss.fff");

                            if (!Directory.Exists(BDewarping_OptionsDialogPlugin.SnapshotPath))
                            {
                                MessageBox.Show("Snapshot path not available (" + BDewarping_OptionsDialogPlugin.SnapshotPath + "). Please make sure that the path exists.", "Snapshot request", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                try
                                {
                                    if (BDewarping_OptionsDialogPlugin.UsePNG == true)
                                    {
                                        bitmap.Save(BDewarping_OptionsDialogPlugin.SnapshotPath + "\\" + filename + ".png", ImageFormat.Png);
                                    }
                                    else
                                    {
                                        bitmap.Save(BDewarping_OptionsDialogPlugin.SnapshotPath + "\\" + filename + ".jpg", ImageFormat.Jpeg);
                                    }
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(this, "Can't open file: " + filename + " for writing. " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            bitmap.Dispose();
                        }
                        _transformMutex.ReleaseMutex();
                    }
                }
            }

            return null;
        }  

        /// <summary>
        /// Wheel movement is passed as whole notches, using the standard delta of 120 per notch:
        /// 240 becomes 2, -120 becomes -1, and a partial delta such as 60 truncates toward zero to
        /// 0. Unlike the other mouse handlers, this one checks only that the engine exists.
        /// </summary>
        private void _dewarperStage_MouseWheel(object sender, MouseEventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_Wheel, e.X, e.Y, e.Delta / 120);
            _redisplay = true;
        }

        /// <summary>
        /// Moves made while a button is held are forwarded to an initialized engine and force a
        /// redraw.
        /// </summary>
        private void _dewarperStage_MouseMove(object sender, MouseEventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            if (_transform.IsInit() == true)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_LeftMove, e.X, e.Y, 0);
                    _redisplay = true;
                }

                if (e.Button == MouseButtons.Right)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_LeftMove, e.X, e.Y, 0);
                    _redisplay = true;
                }
            }
        }

        /// <summary>
        /// Button releases are forwarded per button to an initialized engine and force a redraw.
        /// </summary>
        private void _dewarperStage_MouseUp(object sender, MouseEventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            if (_transform.IsInit() == true)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_LeftUp, e.X, e.Y, 0);
                    _redisplay = true;
                }

                if (e.Button == MouseButtons.Right)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_RightUp, e.X, e.Y, 0);
                    _redisplay = true;
                }
            }
        }

        /// <summary>
        /// Forwards the press to an initialized engine. Then, even without an engine, it raises the
        /// click and tells the client that this camera is selected and set in the view.
        /// </summary>
        private void _dewarperStage_MouseDown(object sender, MouseEventArgs e)
        {
            if (_transform != null && _transform.IsInit() == true)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_LeftDown, e.X, e.Y, 0);
                    _redisplay = true;
                }

                if (e.Button == MouseButtons.Right)
                {
                    _transform.MouseEvent(E_AIOD_MouseEvent.AIOD_ME_RightDown, e.X, e.Y, 0);
                    _redisplay = true;
                }
            }


            FireClickEvent();

            if (_viewItemManager.SelectedCamera != null)
            {
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, _viewItemManager.SelectedCamera.FQID));
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SetCameraInViewCommand, _viewItemManager.SelectedCamera.FQID));
            }

        }
        /// <summary>
        /// This records the new size of the picture box. The fetch thread applies it to the source,
        /// because the source belongs to that thread.
        /// </summary>
        private void OnResizePictureBox(object sender, EventArgs e)
        {
            if (_bitmapVideoSource != null)
            {
                _newWidth = pictureBox.Width; _newHeight = pictureBox.Height;
                _setResolution = true;
            }
        }

        /// <summary>
        /// Switches the engine to PTZ view, closes the views menu and forces a redraw. Each view
        /// button below does the same with its own dewarping mode.
        /// </summary>
        private void _viewPTZ_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_PTZ);
            _panelViews.Visible = false;
            _redisplay = true;
        }
        private void _viewQuad_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_QUAD);
            _panelViews.Visible = false;
            _redisplay = true;
        }
        private void _viewPano_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_MODIFIED_PANORAMA);
            _panelViews.Visible = false;
            _redisplay = true;
        }
        private void _viewDPano_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_360PANO);
            _panelViews.Visible = false;
            _redisplay = true;
        }
        private void _viewPanoOverview_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_OVERVIEW);
            _panelViews.Visible = false;
            _redisplay = true;
        }
        private void _viewCorridor_Click(object sender, EventArgs e)
        {
            if (_transform == null)
            {
                return;
            }

            _transform.SetDewarpingMode(E_AIOD_DewarpingMode.AIOD_DM_CORRIDOR);
            _panelViews.Visible = false;
            _redisplay = true;
        }

        private void _btnViews_Click(object sender, EventArgs e)
        {
            if (_panelViews.Visible == true)
            {
                _panelViews.Visible = false;
            }
            else
            {
                _panelViews.Visible = true;
            }
        }

        /// <summary>
        /// Hover swaps each button's icon for its '_f' variant, and leaving restores the plain
        /// icon.
        /// </summary>
        private void _btnView_MouseEnter(object sender, EventArgs e)
        {
            _pictureBoxArrowDown.Image = WelriZa.Properties.Resources._30_Arrowdown_f;
        }

        private void _btnView_MouseLeave(object sender, EventArgs e)
        {
            _pictureBoxArrowDown.Image = WelriZa.Properties.Resources._30_Arrowdown;
        }

        private void _viewPTZ_MouseEnter(object sender, EventArgs e)
        {
            _viewPTZ.Image = WelriZa.Properties.Resources._30_view_vPTZ_f;
        }

        private void _viewPTZ_MouseLeave(object sender, EventArgs e)
        {
            _viewPTZ.Image = WelriZa.Properties.Resources._30_view_vPTZ;
        }

        private void _viewQuad_MouseEnter(object sender, EventArgs e)
        {
            _viewQuad.Image = WelriZa.Properties.Resources._30_view_quad_f;
        }

        private void _viewQuad_MouseLeave(object sender, EventArgs e)
        {
            _viewQuad.Image = WelriZa.Properties.Resources._30_view_quad;
        }

        private void _viewPano_MouseEnter(object sender, EventArgs e)
        {
            _viewPano.Image = WelriZa.Properties.Resources._30_view_pano_f;
        }

        private void _viewPano_MouseLeave(object sender, EventArgs e)
        {
            _viewPano.Image = WelriZa.Properties.Resources._30_view_pano;
        }

        private void _viewDPano_MouseEnter(object sender, EventArgs e)
        {
            _viewDPano.Image = WelriZa.Properties.Resources._30_view_dPano_f;
        }

        private void _viewDPano_MouseLeave(object sender, EventArgs e)
        {
            _viewDPano.Image = WelriZa.Properties.Resources._30_view_dPano;
        }
        private void _viewPanoOverview_MouseEnter(object sender, EventArgs e)
        {
            _viewPanoOverview.Image = WelriZa.Properties.Resources._30_view_panoOverview_f;
        }

        private void _viewPanoOverview_MouseLeave(object sender, EventArgs e)
        {
            _viewPanoOverview.Image = WelriZa.Properties.Resources._30_view_panoOverview;
        }
        private void _viewCorridor_MouseEnter(object sender, EventArgs e)
        {
            _viewCorridor.Image = WelriZa.Properties.Resources._30_view_corridor_f;
        }

        private void _viewCorridor_MouseLeave(object sender, EventArgs e)
        {
            _viewCorridor.Image = WelriZa.Properties.Resources._30_view_corridor;
        }

        private void EnablePanoramicViews(bool value)
        {
            value = true; //temporary fix for config error
            _viewPano.Visible = value;
            _viewDPano.Visible = value;
            if(value==false)
            {
                _panelViews.Height = 204-(2*_viewDPano.Size.Height);
            }
            else
            {
                _panelViews.Height = 204;
            }
        }


        /// <summary>
        /// Rebuilds the menu on every show from presets 1 to NofPresets, leaving out placeholders
        /// named emptyPresetString. Preset 0 is never listed, because the loop starts at 1. With no
        /// named presets, a single ' - empty - ' item and a tooltip pointing to setup mode are
        /// shown instead.
        /// </summary>
        public void presetsContextMenu(System.Drawing.Point clickPoint)
        {
            _presetsMenuStrip.Items.Clear();
            for (ushort i = 1; i <= _viewItemManager.NofPresets; i++)
            {
                var preset = _viewItemManager.GetPreset(i);
                if (preset.Name != BDewarping_ViewItemManager.emptyPresetString) //dummy preset
                {
                    _presetsMenuStrip.Items.Add(preset.Name);
                }
                preset = null;
            }
            if (_presetsMenuStrip.Items.Count == 0)   //no presets stored in config
            {
                _presetsMenuStrip.Items.Add(" - empty - ");
                ToolTip toolTipPresets = new ToolTip();
                toolTipPresets.SetToolTip(_presetsMenuStrip, "Switch to Setup mode to control presets.");
            }
            _presetsMenuStrip.ForeColor = VideoOS.Platform.ClientControl.Instance.Theme.TextColor;
            _presetsMenuStrip.Show(clickPoint);
        }

        /// <summary>
        /// Applies every preset whose name equals the clicked text, in index order, so with
        /// duplicate names the last one wins. The ' - empty - ' item matches no preset unless one
        /// carries that name. A preset with a null config is skipped.
        /// </summary>
        private void _presetsMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (_transform != null)
            {
                string itemName = e.ClickedItem.Text;


                for (ushort i = 1; i <= _viewItemManager.NofPresets; i++)
                {
                    var preset = _viewItemManager.GetPreset(i);
                    if (preset.Name == itemName)
                    {
                        if (preset.Config != null)
                        {
                            m_dewarperConfig = Convert.FromBase64String(preset.Config);
                            _transform.SetPTZConfig(m_dewarperConfig);
                            _redisplay = true;
                        }
                    }
                    preset = null;
                }
            }
        }

        /// <summary>
        /// Leaving the menu empties and closes it; presetsContextMenu fills it again next time.
        /// </summary>
        private void _presetsMenuStrip_MouseLeave(object sender, EventArgs e)
        {
            _presetsMenuStrip.Items.Clear();
            _presetsMenuStrip.Close();
        }
        /// <summary>
        /// Prints the current dewarped image, or the overlay image when the engine has none, titled
        /// with the camera name.
        /// </summary>
        [Obsolete]
        public override void Print()
        {
            string snapshotFilename = "Contoso Dewarping Plug-in: " + _viewItemManager.SelectedCamera.Name;
            var image = GetImage();
            if (image != null)
            {
                ClientControl.Instance.Print(image, snapshotFilename, "");
                image.Dispose();
            }
        }

        /// <summary>
        /// Returns a copy of the engine's output, or null when there is no engine.
        /// GetImageDimension reports width, height, stride and byte size. A positive size is read
        /// into unmanaged memory and wrapped as 32-bit ARGB. A zero size falls back to rendering
        /// the overlay box, so the result then shows the status text.
        /// </summary>
        private Bitmap GetImage()
        {
            if (_transform == null)
            {
                return null;
            }

            uint width = 0;
            uint height = 0;
            uint stride = 0;

            uint imageSize = _transform.GetImageDimension(ref width, ref height, ref stride);

            if (imageSize > 0)
            {
                byte[] imageBuffer = new byte[imageSize];
                var bitmap = System.Runtime.InteropServices.Marshal.AllocHGlobal(imageBuffer.Length);
                try
                {
                    _transform.GetImageData(bitmap, ref width, ref height, ref stride, ref imageSize);

                    // A Bitmap made on the buffer does not own it: the image is copied and the buffer freed.
                    using (var image = new Bitmap((int)width, (int)height, (int)stride, System.Drawing.Imaging.PixelFormat.Format32bppArgb, bitmap))
                        return new Bitmap(image);
                }
                finally
                {
                    // The unmanaged buffer is freed even if reading or copying throws.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(bitmap);
                }
            }
            else
            {
                Bitmap stageImage = new Bitmap(_pictureBoxStage.Width, _pictureBoxStage.Height);
                _pictureBoxStage.DrawToBitmap(stageImage, new Rectangle(0, 0, _pictureBoxStage.Width, _pictureBoxStage.Height));
                return stageImage;
            }
        }

        /// <summary>
        /// A left click selects the item and tells the client that this camera is selected and in
        /// view; a right click raises RightClickEvent.
        /// </summary>
        private void ViewItemUserControlMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                FireClickEvent();
                if (_viewItemManager.SelectedCamera != null)
                {
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, _viewItemManager.SelectedCamera.FQID));
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SetCameraInViewCommand, _viewItemManager.SelectedCamera.FQID));
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                FireRightClickEvent(e);
            }
        }

        /// <summary>
        /// Shift+double-click arms the one-frame YUV dump instead of raising the normal
        /// double-click.
        /// </summary>
        private void ViewItemUserControlMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(ModifierKeys == Keys.Shift)
            {
                _yuvDebug = true;
            }
            else if (e.Button == MouseButtons.Left)
            {
                FireDoubleClickEvent();
            }
        }
        public event EventHandler RightClickEvent;
        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed on another thread
        /// between the check and the call cannot cause a null call.
        /// </summary>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            var handler = RightClickEvent;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Handler for ViewItemManagerPropertyChangedEvent - generated when toolbar plugin wants to do something
        /// </summary>
        private void ViewItemManagerPropertyChangedEvent(object sender, EventArgs e)
        {

            if (_transformMutex.WaitOne(100) == true)
            {
                if ((_transform != null) && (_transform.IsInit() == true))
                {
                    Preset preset = _viewItemManager.GetPreset(0);
                    if(preset.Config!=null)
                    {
                        m_dewarperConfig = Convert.FromBase64String(preset.Config);
                        _transform.SetPTZConfig(m_dewarperConfig);
                    }
                }
                _transformMutex.ReleaseMutex();
            }

            if (_viewItemManager.SelectedCamera != null)
            {
                _labelCamName.Text = _viewItemManager.SelectedCamera.Name;
            }

            if (_selectedItem != null)
            {
                _selectedItem.FQID.EqualGuids(_viewItemManager.SelectedCamera.FQID);
            }
        }

        /// <summary>
        /// Sends the same selection messages as a left mouse click, then raises the click event.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (_viewItemManager.SelectedCamera != null)
            {
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, _viewItemManager.SelectedCamera.FQID));
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SetCameraInViewCommand, _viewItemManager.SelectedCamera.FQID));
            }
            FireClickEvent();
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        public override bool Maximizable
        {
            get { return true; }
        }

        public override bool Selectable
        {
            get { return true; }
        }

        /// <summary>
        /// Selecting clears any pending playback command, so a step requested earlier does not run
        /// when the item is selected again. Deselecting resets the label font to regular.
        /// </summary>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                base.Selected = value;
                if (value)
                {
                    _nextCommand = MyPlayCommand.None;
                }
                else
                {
                    _labelCamName.Font = new Font(_labelCamName.Font, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Input width that doProcessing logged last.
        /// </summary>
        public int _lastWidth { get; private set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (_transform != null)
                {
                    _transform.Dispose();
                }
                _transform = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BDewarping_ViewItemUserControl));
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this._labelCamName = new System.Windows.Forms.Label();
            this._panelViews = new System.Windows.Forms.Panel();
            this._dewarperStage = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this._presetsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this._statusPicture = new System.Windows.Forms.PictureBox();
            this._pictureBoxArrowDown = new System.Windows.Forms.PictureBox();
            this._viewCorridor = new System.Windows.Forms.PictureBox();
            this._viewPanoOverview = new System.Windows.Forms.PictureBox();
            this._viewDPano = new System.Windows.Forms.PictureBox();
            this._viewPano = new System.Windows.Forms.PictureBox();
            this._viewQuad = new System.Windows.Forms.PictureBox();
            this._viewPTZ = new System.Windows.Forms.PictureBox();
            this._btnViews = new System.Windows.Forms.PictureBox();
            this._pictureBoxStage = new System.Windows.Forms.PictureBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            this._panelViews.SuspendLayout();
            this._dewarperStage.SuspendLayout();
            this.panelMain.SuspendLayout();
            this._presetsMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._statusPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxArrowDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewCorridor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPanoOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewDPano)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPano)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewQuad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPTZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._btnViews)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxStage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._statusPicture);
            this.panel2.Controls.Add(this._labelCamName);
            this.panel2.Controls.Add(this._panelViews);
            this.panel2.Controls.Add(this._btnViews);
            this.panel2.Controls.Add(this._dewarperStage);
            this.panel2.Controls.Add(this.pictureBox);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // _labelCamName
            // 
            resources.ApplyResources(this._labelCamName, "_labelCamName");
            this._labelCamName.Name = "_labelCamName";
            this._labelCamName.Click += new System.EventHandler(this.OnClick);
            this._labelCamName.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // _panelViews
            // 
            resources.ApplyResources(this._panelViews, "_panelViews");
            this._panelViews.Controls.Add(this._pictureBoxArrowDown);
            this._panelViews.Controls.Add(this._viewCorridor);
            this._panelViews.Controls.Add(this._viewPanoOverview);
            this._panelViews.Controls.Add(this._viewDPano);
            this._panelViews.Controls.Add(this._viewPano);
            this._panelViews.Controls.Add(this._viewQuad);
            this._panelViews.Controls.Add(this._viewPTZ);
            this._panelViews.Name = "_panelViews";
            // 
            // _dewarperStage
            // 
            resources.ApplyResources(this._dewarperStage, "_dewarperStage");
            this._dewarperStage.Controls.Add(this._pictureBoxStage);
            this._dewarperStage.Name = "_dewarperStage";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            this.panelMain.Click += new System.EventHandler(this.OnClick);
            this.panelMain.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // _presetsMenuStrip
            // 
            this._presetsMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this._presetsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.toolStripTextBox1});
            resources.ApplyResources(this._presetsMenuStrip, "_presetsMenuStrip");
            this._presetsMenuStrip.Name = "contextMenuStrip";
            this._presetsMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._presetsMenuStrip.ShowImageMargin = false;
            this._presetsMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._presetsMenuStrip_ItemClicked);
            this._presetsMenuStrip.MouseLeave += new System.EventHandler(this._presetsMenuStrip_MouseLeave);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripTextBox1
            // 
            resources.ApplyResources(this.toolStripTextBox1, "toolStripTextBox1");
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            // 
            // _statusPicture
            // 
            resources.ApplyResources(this._statusPicture, "_statusPicture");
            this._statusPicture.Image = global::WelriZa.Properties.Resources.warning;
            this._statusPicture.BackColor = System.Drawing.Color.Transparent;
            this._statusPicture.Name = "_statusPicture";
            this._statusPicture.TabStop = false;
            // 
            // _pictureBoxArrowDown
            // 
            resources.ApplyResources(this._pictureBoxArrowDown, "_pictureBoxArrowDown");
            this._pictureBoxArrowDown.BackColor = System.Drawing.Color.Transparent;
            this._pictureBoxArrowDown.Image = global::WelriZa.Properties.Resources._30_Arrowdown;
            this._pictureBoxArrowDown.Name = "_pictureBoxArrowDown";
            this._pictureBoxArrowDown.TabStop = false;
            // 
            // _viewCorridor
            // 
            resources.ApplyResources(this._viewCorridor, "_viewCorridor");
            this._viewCorridor.BackColor = System.Drawing.Color.Transparent;
            this._viewCorridor.Image = global::WelriZa.Properties.Resources._30_view_corridor;
            this._viewCorridor.Name = "_viewCorridor";
            this._viewCorridor.TabStop = false;
            this._viewCorridor.Click += new System.EventHandler(this._viewCorridor_Click);
            this._viewCorridor.MouseEnter += new System.EventHandler(this._viewCorridor_MouseEnter);
            this._viewCorridor.MouseLeave += new System.EventHandler(this._viewCorridor_MouseLeave);
            // 
            // _viewPanoOverview
            // 
            resources.ApplyResources(this._viewPanoOverview, "_viewPanoOverview");
            this._viewPanoOverview.BackColor = System.Drawing.Color.Transparent;
            this._viewPanoOverview.Image = global::WelriZa.Properties.Resources._30_view_panoOverview;
            this._viewPanoOverview.Name = "_viewPanoOverview";
            this._viewPanoOverview.TabStop = false;
            this._viewPanoOverview.Click += new System.EventHandler(this._viewPanoOverview_Click);
            this._viewPanoOverview.MouseEnter += new System.EventHandler(this._viewPanoOverview_MouseEnter);
            this._viewPanoOverview.MouseLeave += new System.EventHandler(this._viewPanoOverview_MouseLeave);
            // 
            // _viewDPano
            // 
            resources.ApplyResources(this._viewDPano, "_viewDPano");
            this._viewDPano.BackColor = System.Drawing.Color.Transparent;
            this._viewDPano.Image = global::WelriZa.Properties.Resources._30_view_dPano;
            this._viewDPano.Name = "_viewDPano";
            this._viewDPano.TabStop = false;
            this._viewDPano.Click += new System.EventHandler(this._viewDPano_Click);
            this._viewDPano.MouseEnter += new System.EventHandler(this._viewDPano_MouseEnter);
            this._viewDPano.MouseLeave += new System.EventHandler(this._viewDPano_MouseLeave);
            // 
            // _viewPano
            // 
            resources.ApplyResources(this._viewPano, "_viewPano");
            this._viewPano.BackColor = System.Drawing.Color.Transparent;
            this._viewPano.Image = global::WelriZa.Properties.Resources._30_view_pano;
            this._viewPano.Name = "_viewPano";
            this._viewPano.TabStop = false;
            this._viewPano.Click += new System.EventHandler(this._viewPano_Click);
            this._viewPano.MouseEnter += new System.EventHandler(this._viewPano_MouseEnter);
            this._viewPano.MouseLeave += new System.EventHandler(this._viewPano_MouseLeave);
            // 
            // _viewQuad
            // 
            resources.ApplyResources(this._viewQuad, "_viewQuad");
            this._viewQuad.BackColor = System.Drawing.Color.Transparent;
            this._viewQuad.Image = global::WelriZa.Properties.Resources._30_view_quad;
            this._viewQuad.Name = "_viewQuad";
            this._viewQuad.TabStop = false;
            this._viewQuad.Click += new System.EventHandler(this._viewQuad_Click);
            this._viewQuad.MouseEnter += new System.EventHandler(this._viewQuad_MouseEnter);
            this._viewQuad.MouseLeave += new System.EventHandler(this._viewQuad_MouseLeave);
            // 
            // _viewPTZ
            // 
            resources.ApplyResources(this._viewPTZ, "_viewPTZ");
            this._viewPTZ.BackColor = System.Drawing.Color.Transparent;
            this._viewPTZ.Name = "_viewPTZ";
            this._viewPTZ.TabStop = false;
            this._viewPTZ.Click += new System.EventHandler(this._viewPTZ_Click);
            this._viewPTZ.MouseEnter += new System.EventHandler(this._viewPTZ_MouseEnter);
            this._viewPTZ.MouseLeave += new System.EventHandler(this._viewPTZ_MouseLeave);
            // 
            // _btnViews
            // 
            resources.ApplyResources(this._btnViews, "_btnViews");
            this._btnViews.BackColor = System.Drawing.Color.Transparent;
            this._btnViews.Image = global::WelriZa.Properties.Resources._30_view_switch;
            this._btnViews.Name = "_btnViews";
            this._btnViews.TabStop = false;
            this._btnViews.Click += new System.EventHandler(this._btnViews_Click);
            this._btnViews.MouseEnter += new System.EventHandler(this._btnView_MouseEnter);
            this._btnViews.MouseLeave += new System.EventHandler(this._btnView_MouseLeave);
            // 
            // _pictureBoxStage
            // 
            resources.ApplyResources(this._pictureBoxStage, "_pictureBoxStage");
            this._pictureBoxStage.Name = "_pictureBoxStage";
            this._pictureBoxStage.TabStop = false;
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Click += new System.EventHandler(this.OnClick);
            this.pictureBox.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.pictureBox.Resize += new System.EventHandler(this.OnResizePictureBox);
            // 
            // BDewarping_ViewItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelMain);
            this.Name = "BDewarping_ViewItemUserControl";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ViewItemUserControlMouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ViewItemUserControlMouseDoubleClick);
            this.Resize += new System.EventHandler(this.OnResize);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this._panelViews.ResumeLayout(false);
            this._dewarperStage.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this._presetsMenuStrip.ResumeLayout(false);
            this._presetsMenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._statusPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxArrowDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewCorridor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPanoOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewDPano)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPano)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewQuad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._viewPTZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._btnViews)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxStage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        internal System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Its size drives the playback source size and the scale of the error image; a zero size
        /// makes live frames be dropped.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Panel panelMain;
        /// <summary>
        /// Panel whose window handle the engine renders into.
        /// </summary>
        private System.Windows.Forms.Panel _dewarperStage;
        /// <summary>
        /// Drop-down holding the view mode buttons.
        /// </summary>
        private System.Windows.Forms.Panel _panelViews;
        private System.Windows.Forms.PictureBox _btnViews;
        private System.Windows.Forms.PictureBox _viewCorridor;
        private System.Windows.Forms.PictureBox _viewPanoOverview;
        private System.Windows.Forms.PictureBox _viewDPano;
        private System.Windows.Forms.PictureBox _viewPano;
        private System.Windows.Forms.PictureBox _viewQuad;
        private System.Windows.Forms.PictureBox _viewPTZ;
        private System.Windows.Forms.PictureBox _pictureBoxArrowDown;
        /// <summary>
        /// Named-preset menu, rebuilt each time it is shown.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip _presetsMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        /// <summary>
        /// Overlay inside the stage panel that shows status and error images.
        /// </summary>
        private System.Windows.Forms.PictureBox _pictureBoxStage;
        private System.Windows.Forms.Label _labelCamName;
        /// <summary>
        /// Warning icon shown when the decoder status does not mention hardware.
        /// </summary>
        private System.Windows.Forms.PictureBox _statusPicture;
    }
}
