using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace FenmeFen.Background
{
    public partial class BIT_CameraObj
    {
        /// <summary>
        /// Number of centres kept per object trajectory.
        /// </summary>
        private const int TrajectoryLength = 50;

        private Decoder _decoder_ruleEngine;

        /// <summary>
        /// Starts following the camera: detects whether it is a PTZ and an Ixdalin camera (a PTZ
        /// camera's RCP+ reply brings its capabilities), and decodes the live metadata of its
        /// metadata device. The overlay shapes are made on the first drawing.
        /// </summary>
        public BIT_CameraObj(Item camera, Item metadata)
        {
            _CameraFQID = camera.FQID;
            _Name = camera.Name;
            IsPTZ = PTZmode.UNKNOWN;
            IsIxdalin = IXDALINCam.UNKOWN;
            loiteringActive = new ConcurrentDictionary<string, bool>();
            AudioAiTimeStamp = new ulong[3];
            m_rules = new Rule[32];
            m_AudioAIEvent = new List<AudioAIEvents>();
            objectTrajectories = new Dictionary<uint, List<KeyValuePair<double, double>>>();
            objectAttributes = new Dictionary<uint, List<string>>();
            counterStored = new ConcurrentDictionary<byte, uint>();
            _attributes = new List<string>();
            _counterList = new List<string>();
            _decoder_ruleEngine = new Decoder();

            _responseReceiver = EnvironmentManager.Instance.RegisterReceiver(_ResponseHandler, new MessageIdFilter(MessageId.Control.DriverResponse));
            // The PTZ query goes while the vendor is still unknown; its reply brings the
            // capabilities (parseResponse). The driver setting is read after it.
            CheckIxdalinPTZ();
            IsIxdalinHW();

            _metadataSource = new MetadataLiveSource(metadata);
            _metadataSource.LiveContentEvent += OnLiveContent;
            _metadataSource.Init();
            _metadataSource.LiveModeStart = true;
        }

        /// <summary>
        /// Decodes one metadata document and keeps its objects' trajectories and attributes, the
        /// counters and the tracker state; a document that does not decode is counted and skipped.
        /// </summary>
        private void OnLiveContent(MetadataLiveSource sender, MetadataLiveContent content)
        {
            if (_decoder_ruleEngine == null || !BIT_Background.DecodeMetadata(_decoder_ruleEngine, content.Content.GetMetadataString()))
            {
                _vcdDecoderetries++;
                return;
            }
            _vcdDecoderetries = 0;

            foreach (uint gone in objectTrajectories.Keys.Where(id => !_decoder_ruleEngine.Objects.ContainsKey(id)).ToList())
            {
                objectTrajectories.Remove(gone);
                objectAttributes.Remove(gone);
            }
            foreach (DetectedObject detected in _decoder_ruleEngine.Objects.Values)
            {
                if (detected.BoundingBox.HasValue)
                {
                    if (!objectTrajectories.TryGetValue(detected.ObjectId, out var trajectory))
                        objectTrajectories[detected.ObjectId] = trajectory = new List<KeyValuePair<double, double>>();
                    var center = detected.BoundingBox.Value.Center;
                    trajectory.Add(new KeyValuePair<double, double>(center.X, center.Y));
                    if (trajectory.Count > TrajectoryLength)
                        trajectory.RemoveAt(0);
                }
                if (detected.ObjectAttributes.HasValue)
                {
                    objectAttributes[detected.ObjectId] = detected.ObjectAttributes.Value.Attributes.Select(a => a.Name).ToList();
                }
            }

            if (_decoder_ruleEngine.CounterValues != null)
            {
                foreach (var counter in _decoder_ruleEngine.CounterValues)
                    counterStored[counter.Key] = counter.Value;
            }
            if (_decoder_ruleEngine.DomeInfo is DomeInfos dome)
            {
                TrackerState = (EVCD_TrackerStateMode)dome.TrackerMode;
            }
            _overlayUpdateTime = System.DateTime.Now;
            BIT_Background.Instance.FrameDecoded(this, _CameraFQID);
        }
    }
}
