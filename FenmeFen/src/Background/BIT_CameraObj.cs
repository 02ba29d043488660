/*
 * Holds the state for one camera: its PTZ and vendor status, cached user permissions, and the WPF
 * shapes used to draw tracked objects and rule primitives. CheckIxdalinPTZ queries PTZ capability
 * once. For a PTZ camera whose vendor is still unknown, it posts a driver command tagged with the
 * camera FQID. _ResponseHandler settles the vendor from the reply and forwards the payload to the
 * background instance. KeepAlive sends delayed AUX commands only to cameras found to be both PTZ
 * and of that vendor. The shape arrays are rebuilt by UpdatecameraObjects, their mouse handlers
 * send click-track commands, and Dispose unhooks the handlers, clears the arrays and unregisters
 * _responseReceiver.
 */
using Ixdalin.Dralevo.CommonMilestone.Camera;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace FenmeFen.Background
{
    public partial class BIT_CameraObj : IDisposable
	{
        /// <summary>
        /// Receiver token handed to UnRegisterReceiver in Dispose.
        /// </summary>
        object _responseReceiver;
        #region Public Properties
        public PTZmode IsPTZ { get; set; }
		public IXDALINCam IsIxdalin { get; set; }
		public EVCD_TrackerStateMode TrackerState { get; set; }
		public EVCDDomeInfoStatus DomeStatus { get; set; }
		public CamLocation CurrentCamPos { get; set; }
		public bool CamPosChanged { get; set; }
		public ConcurrentDictionary<string, bool> loiteringActive { get; private set; }
		public int KeepAliveCounter { get; set; }
		public ulong[] AudioAiTimeStamp { get; set; }
		public bool gunShotactive { get; set; }
		/// <summary>
		/// Static, so shared by every camera object; it starts from the option value at type
		/// initialisation and is overwritten whenever UpdatecameraObjects grows the arrays.
		/// </summary>
		private static int allocatedNofObjects = (int)Client.BIT_OptionsDialogPlugin.MaxNofObjects;
		public ConfigurationItem CameraConfigItem { get; set; }
		public VideoOS.Platform.Live.MetadataLiveSource _metadataSource { get; set; }
		public VideoOS.Platform.Data.MetadataPlaybackSource _metadataReplaySource { get; set; }
		public VideoOS.Platform.Data.MetadataPlaybackData _followingMetadataContent { get; set; }
		/// <summary>
		/// One slot per tracked object; because the arrays only grow, the length can exceed the
		/// current MaxNofObjects.
		/// </summary>
		public Polygon[] _shapes { get; private set; }
		public Shape[] _boundingBoxes { get; private set; }
		public Polyline[] _trajectory { get; private set; }
		public List<string> _attributes { get; private set; }
		public Ellipse[] _outOfBoundsMarker { get; private set; }
		public ConcurrentDictionary<string, List<Polygon>> _primitive_Field1 { get; private set; }
		public ConcurrentDictionary<string, List<Polyline>> _primitive_Line1 { get; private set; }
		/// <summary>
		/// The three primitive arrays are always allocated with 32 entries by UpdatecameraObjects.
		/// </summary>
		public Polygon[] _primitive_Field { get; private set; }
		public Polyline[] _primitive_Route { get; private set; }
		public Polyline[] _primitive_Line { get; private set; }

		public class Rule
		{
			public bool m_ruleActive { get; set; }
			public string m_name { get; set; }
			public byte m_type { get; set; }
		}
		/// <summary>
		/// UpdatecameraObjects fills entries 0 to 31, so this array must hold at least 32 rules
		/// before it runs.
		/// </summary>
		public Rule[] m_rules { get; private set; }

		public class AudioAIEvents
		{
			public ulong m_eventTimeStamp { get; set; }
			public bool m_eventActive { get; set; }
			public float m_eventDirection { get; set; }
			public byte m_eventType { get; set; }
		}
		public List<AudioAIEvents> m_AudioAIEvent { get; private set; }

		public class CamLocation
		{
			public bool m_isWCS { get; set; }
			public long m_latitude { get; set; }
			public long m_longitude { get; set; }
			public int m_heightASL { get; set; }
			public uint m_panAngle { get; set; }
			public int m_tiltAngle { get; set; }
			public int m_zoomFactor { get; set; }
		}

		public List<FrameworkElement> rulesToBeDrawn { get; private set; }

		public Dictionary<uint, List<KeyValuePair<double, double>>> objectTrajectories { get; private set; }

		public Dictionary<uint, List<string>> objectAttributes { get; private set; }

		public ConcurrentDictionary<byte, uint> counterStored { get; private set; }

		public ConcurrentDictionary<uint, Polygon> objectLoetering { get; private set; }

		// for Rules
		internal DateTime _overlayUpdateTime { get; set; }
		internal DateTime _overlayPlaybackTime { get; set; }

		// metadata
		private FQID _CameraFQID { get; set; }
        public string _Name { get; }
		public List<string> _counterList { get; set; }
		public int _vcdDecoderetries { get; set; }
		internal DateTime LastKeepAlive { get; set; }
		public object HardwareConfigItem { get; internal set; }

		/// <summary>
		/// Static, so a permission result is shared by all camera objects; UNKOWN means not checked
		/// yet.
		/// </summary>
		static ACCESSSTATE UserHasITrackerAccess { get; set; } = ACCESSSTATE.UNKOWN;
        static ACCESSSTATE UserHasCatAccess { get; set; } = ACCESSSTATE.UNKOWN;

        #endregion

        /// <summary>
        /// Without a user context the state becomes NOT_SET. A camera that is found but not
        /// recognised leaves IsIxdalin unchanged, and any exception sets NOT_IXDALIN.
        /// </summary>
        public void IsIxdalinHW()
        {
			CameraDetails cd = null;

			// detect Ixdalin HW
			try
			{
				// Camera details can only be fetched with a user context; a null details result
				// would throw at the log line below and end in the catch.
				if (_CameraFQID.ServerId.UserContext != null)
				{
					cd = CameraHelper.GetCameraDetails(_CameraFQID);
					EnvironmentManager.Instance.Log(false, BCA_Definition.StaticName + ": ", "CamDetails: " + cd.Name + " : " + cd.Address + " : " + cd.Driver);
				}
				else
				{
					IsIxdalin = IXDALINCam.NOT_SET;
					return;
				}
				if (CameraHelper.IsIxdalinCamera(cd))
				{
					IsIxdalin = IXDALINCam.IS_IXDALIN;
				}
			}
            catch (Exception ex)
            {
				EnvironmentManager.Instance.Log(true, BCA_Definition.StaticName + ": SearchDefinition - ", ex.Message);
				cd = new CameraDetails("unknown", "unknown", "unknown");
				IsIxdalin = IXDALINCam.NOT_IXDALIN;
			}
		}

		/// <summary>
		/// Forces the next permission call on any camera object to query the server again.
		/// </summary>
		public static void ResetAccess()
        {
			UserHasITrackerAccess = ACCESSSTATE.UNKOWN;
			UserHasCatAccess = ACCESSSTATE.UNKOWN;
		}

		public bool HasITrackerPersmission()
        {
			if (UserHasITrackerAccess == ACCESSSTATE.UNKOWN)
			{
				// Any exception from CheckPermission is treated as denial, so a check that returns
				// normally leaves the state GRANTED.
				UserHasITrackerAccess = ACCESSSTATE.GRANTED;
				try
				{
					SecurityAccess.CheckPermission((new BCA_Definition()).Id, "CONTROLTRACKING", _CameraFQID.ServerId);
				}
				catch (Exception )
				{
					UserHasITrackerAccess = ACCESSSTATE.DENIED;
				}
			}
			return UserHasITrackerAccess == ACCESSSTATE.GRANTED ? true : false;
        }

		public bool HasCatPersmission()
		{
			if (UserHasCatAccess == ACCESSSTATE.UNKOWN)
			{
				UserHasCatAccess = ACCESSSTATE.GRANTED;
				try
				{
					SecurityAccess.CheckPermission((new BCA_Definition()).Id, "SHOWCATEGORIES", _CameraFQID.ServerId);
				}
				catch (Exception)
				{
					UserHasCatAccess = ACCESSSTATE.DENIED;
				}
			}
			return UserHasCatAccess == ACCESSSTATE.GRANTED ? true : false;
		}

		#region Camera Closers

		public void closeVCDDecoder()
		{
			// Nulling after Dispose makes a second call skip the Dispose.
			if (_decoder_ruleEngine != null)
				_decoder_ruleEngine.Dispose();
			_decoder_ruleEngine = null;
		}

		#endregion

		#region Camera Setters

		public void setTrackerState(EVCD_TrackerStateMode state)
		{
			TrackerState = state;
		}

		public void setDomeStatus(EVCDDomeInfoStatus status)
		{
			DomeStatus = status;
		}

		/// <summary>
		/// Handlers are attached only in click mode; for any other status the method only performs
		/// the growth check.
		/// </summary>
		public void setShapesMouseEvent(EVCD_TrackerStateMode status)
        {
			if (Client.BIT_OptionsDialogPlugin.MaxNofObjects > _shapes.Length)
            {
				UpdatecameraObjects();
			}

			for (int i = 0; i < Client.BIT_OptionsDialogPlugin.MaxNofObjects; i++)
			{
				if (status == EVCD_TrackerStateMode.e_autotracking_click_mode)
				{
					_shapes[i].MouseEnter += BIT_CameraObj_MouseEnter;
					_shapes[i].MouseRightButtonDown += BIT_CameraObj_MouseRightButtonDown;
					_shapes[i].MouseLeave += BIT_CameraObj_MouseLeave;
				}
			}
		}

		/// <summary>
		/// Removes handlers whatever the status; removing a handler that was never added has no
		/// effect on a .NET event.
		/// </summary>
		public void removeShapesMouseEvent(EVCD_TrackerStateMode status)
		{
			if (Client.BIT_OptionsDialogPlugin.MaxNofObjects > _shapes.Length)
			{
				UpdatecameraObjects();
			}

			for (int i = 0; i < Client.BIT_OptionsDialogPlugin.MaxNofObjects; i++)
			{
				_shapes[i].MouseEnter -= BIT_CameraObj_MouseEnter;
				_shapes[i].MouseRightButtonDown -= BIT_CameraObj_MouseRightButtonDown;
				_shapes[i].MouseLeave -= BIT_CameraObj_MouseLeave;
			}
		}

		#endregion

		#region Camera Private Functions
		private void UpdatecameraObjects()
        {
			// A count of zero is raised to 1 and written back to the shared option, so at least
			// one slot exists.
			Client.BIT_OptionsDialogPlugin.MaxNofObjects = (Client.BIT_OptionsDialogPlugin.MaxNofObjects == 0) ? 1 : Client.BIT_OptionsDialogPlugin.MaxNofObjects;
			// Arrays only grow: with length 10 and an option of 5 they are kept, and the loop
			// below refills only the first 5 slots.
			if (Client.BIT_OptionsDialogPlugin.MaxNofObjects > _shapes.Length)
			{
				allocatedNofObjects = (int)Client.BIT_OptionsDialogPlugin.MaxNofObjects;
				_shapes = new Polygon[allocatedNofObjects];
				// Declared as Shape[] but filled with Polygons.
				_boundingBoxes = new Polygon[allocatedNofObjects];
				_trajectory = new Polyline[allocatedNofObjects];
				_outOfBoundsMarker = new Ellipse[allocatedNofObjects];
				_primitive_Field = new Polygon[32];
				_primitive_Route = new Polyline[32];
				_primitive_Line = new Polyline[32];
			}

			// Fresh shapes replace existing ones even when the arrays were not reallocated, so
			// handlers attached to the old shapes no longer apply to what is drawn.
			for (int i = 0; i < Client.BIT_OptionsDialogPlugin.MaxNofObjects; i++)
			{
				_boundingBoxes[i] = new Polygon
				{
					Tag = "00000"
				};
				_shapes[i] = new Polygon
				{
					Tag = "00000"
				};
				_trajectory[i] = new Polyline();
				_outOfBoundsMarker[i] = new Ellipse();
			}

			// Rule slots and primitives use a fixed count of 32, independent of MaxNofObjects.
			for (int i = 0; i < 32; ++i)
			{
				_primitive_Line[i] = new Polyline();
				_primitive_Field[i] = new Polygon();
				_primitive_Route[i] = new Polyline();
				m_rules[i] = new Rule();
			}
		}

		#endregion

		#region Camera MetadataHandlers

		/// <summary>
		/// Any response at all settles an UNKOWN camera to NOT_IXDALIN. Only a successful response
		/// for this camera with a non-null payload raises it to IS_IXDALIN.
		/// </summary>
		object _ResponseHandler(Message message, FQID destination, FQID sender)
		{
			// Set before any early return, so even a failed or unrelated response stops
			// CheckIxdalinPTZ from sending the vendor query again.
			if (IsIxdalin == IXDALINCam.UNKOWN)
			{
				IsIxdalin = IXDALINCam.NOT_IXDALIN;
			}

			DriverResponseData data = message.Data as DriverResponseData;

			FQID syncObj = data?.SyncObject as FQID;
			if (syncObj == null)
				return null;

			if (data == null)
				return null;

			if (!data.Success)
				return null;

			// Only replies whose sync object has this camera's object id are used; the query in
			// CheckIxdalinPTZ sets SyncObject to the camera FQID for this match.
			if (syncObj.ObjectId != _CameraFQID.ObjectId)
				return null;

			if (data.Response == null)
				return null;

			if (_CameraFQID != null && data.Response != null)
			{
				// send to background thread for processing.
				Background.BIT_Background.Instance.parseResponse(data.Response, _CameraFQID);
				IsIxdalin = IXDALINCam.IS_IXDALIN;
			}

			// Always returns null; the result is used only for its side effects.
			return null;
		}

        #endregion

        #region camera event handlers

        private void BIT_CameraObj_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The tag becomes eight bytes in the machine's byte order, e.g. Tag "5" gives 05 00 00
			// 00 00 00 00 00 on a little-endian machine, and is written as the click-track target.
			byte[] byteArray = BitConverter.GetBytes(Convert.ToUInt64((sender as Shape).Tag));
			Background.BIT_Background.Instance.SendRcppDriverCommand(_CameraFQID, byteArray, PayloadTypes.T_OCTET, (ushort)Commands.AddClickTrackTarget,Direction.WRITE);
		}

		private void BIT_CameraObj_MouseLeave(object sender, MouseEventArgs e)
		{
			(sender as Shape).Fill = new SolidColorBrush(Color.FromArgb(0x00, 0xFF, 0x00, 0x22));
		}

		public void BIT_CameraObj_MouseEnter(object sender, MouseEventArgs e)
		{
			// The highlight appears only in click mode; alpha 0x33 is 51 of 255, about 20%
			// opacity.
			if (TrackerState == EVCD_TrackerStateMode.e_autotracking_click_mode)
			{
				(sender as Shape).Fill = new SolidColorBrush(Color.FromArgb(0x33, 0xFF, 0x00, 0x77));
			}
		}

        #endregion

        #region Camera Destructors
        /// <summary>
        /// Dispose(false) does nothing, since all cleanup runs only when disposing is true.
        /// </summary>
        ~BIT_CameraObj()
        {
			Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
				closeVCDDecoder();
				_CameraFQID = null;

				// _shapes and _boundingBoxes are made on the first drawing; the option may have been raised
				// since, so the loop stops at their length.
				for (int i = 0; _shapes != null && i < Client.BIT_OptionsDialogPlugin.MaxNofObjects && i < _shapes.Length; i++)
				{
					_shapes[i].MouseEnter -= BIT_CameraObj_MouseEnter;
					_shapes[i].MouseRightButtonDown -= BIT_CameraObj_MouseRightButtonDown;
					_shapes[i].MouseLeave -= BIT_CameraObj_MouseLeave;
					_shapes[i] = null;
					_boundingBoxes[i].MouseEnter -= BIT_CameraObj_MouseEnter;
					_boundingBoxes[i].MouseRightButtonDown -= BIT_CameraObj_MouseRightButtonDown;
					_boundingBoxes[i].MouseLeave -= BIT_CameraObj_MouseLeave;
					_boundingBoxes[i] = null;
					_trajectory[i] = null;
					_outOfBoundsMarker[i] = null;
				}

				// Only _primitive_Line is null-checked; the other three arrays are assumed to be
				// allocated with it at 32 entries.
				for (int i = 0; _primitive_Line != null && i < 32; ++i)
				{
					_primitive_Line[i] = null;
					_primitive_Field[i] = null;
					_primitive_Route[i] = null;
					m_rules[i] = null;
				}

				// Unregistering stops further driver responses from reaching this object.
				if (EnvironmentManager.Instance != null)
					EnvironmentManager.Instance.UnRegisterReceiver(_responseReceiver);
			}
        }

		public void Dispose()
        {
			Dispose(true);
			// Cleanup has already run, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}

        #endregion

        #region Camera Implementation

		/// <summary>
		/// Returns true when a keep-alive was queued; the send runs on a thread-pool thread so the
		/// caller is not blocked by the delay.
		/// </summary>
		internal bool KeepAlive(int delayMs)
		{
			// keep alive
			if (IsPTZ == PTZmode.IS_PTZ && IsIxdalin == IXDALINCam.IS_IXDALIN)
			{
				EnvironmentManager.Instance.Log(false, BCA_Definition.StaticName, "Keep alive to: " + _Name);

				System.Threading.ThreadPool.QueueUserWorkItem(o => 
				{
					SendMessageAsync(delayMs);
				});
				return true;
			}
			return false;
		}



		private void SendMessageAsync(int delayMs)
        {
			// The delay blocks the pool thread, not the caller.
			System.Threading.Thread.Sleep(delayMs);
			// Checked after the sleep because Dispose may have cleared _CameraFQID in the
			// meantime; read once, so a Dispose after the check cannot clear it under the post.
			FQID camera = _CameraFQID;
			if (camera != null)
			{
				// The keep-alive is a PTZ AUX command, number 7 with On set to false, posted to
				// this camera.
				EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.Control.PTZAUXCommand, new PTZAUXCommandData
				{
					AuxNumber = 7,
					On = false
				}), camera);
				// Records when the command was posted, not when KeepAlive was called.
				LastKeepAlive = DateTime.Now;
			}
		}

		internal void CheckIxdalinPTZ()
        {
			// check Camera is PTZ
			// PTZ capability is queried once. After that the cached value is reused.
			if (IsPTZ == PTZmode.UNKNOWN)
			{
				// Once set to IS_PTZ or NOT_PTZ, the value is never re-queried unless IsPTZ is
				// reset to UNKNOWN elsewhere.
				if (Background.BIT_Background.Get_PTZStatusFQID(_CameraFQID))
				{
					IsPTZ = PTZmode.IS_PTZ;
				}
				else
				{
					IsPTZ = PTZmode.NOT_PTZ;
				}
			}
			if (IsPTZ==PTZmode.IS_PTZ)
            {
				// The query is sent only while the vendor is unknown. Its answer arrives in
				// _ResponseHandler, which settles IsIxdalin.
				if (IsIxdalin == IXDALINCam.UNKOWN)
				{
					// Reads command 0x0b2b as T_OCTET; SyncObject carries the camera FQID so the
					// response handler can match the reply to this camera.
					EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.Control.DriverCommand, new DriverCommandData
					{
						Command = "GET:rcp.xml",
						Parameter = "command=0x0b2b&type=T_OCTET&direction=READ&num=1",
						SyncObject = _CameraFQID
					}), _CameraFQID);
				}
			}
        }

		#endregion

	}//end of camera object
}
