using System;
using System.Collections;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using System.Windows;

namespace WelriZa.Client
{
    /// <summary>
    /// Keeps one camera's mounting, model and presets in the view layout, plus a camera list shared
    /// across cameras. Layout keys for per-camera values are built from a prefix, the camera FQID
    /// string and, for presets, the slot index.
    /// </summary>
    public class BDewarping_ViewItemManager : ViewItemManager
    {
        Item _selectedCamera;
        string _selectedCameraString;

        readonly ArrayList _presets;
        readonly ArrayList _cameraList;

        public const ushort _maxNofPresets = 16;
        public const ushort _maxNofCameraList = 50;

        public const string propPreset = "WelriZa.PropertyIxdalinPreset";
        public const string propMounting = "WelriZa.PropertyIxdalinMounting";
        public const string propModel= "WelriZa.PropertyIxdalinModel";
        /// <summary>
        /// Stands in as the name of a preset or list slot that has no stored name, so callers can
        /// tell an unused slot from one named by the user.
        /// </summary>
        public const string emptyPresetString = "1105DD03-B556-4312-A971-AE6C34EB159F";

        public const string propCameraList = "WelriZa.PropertyIxdalinCameraList";

        /// <summary>
        /// Shared by all instances. It is raised in the constructor and lowered only by the
        /// finalizer, so it lags behind until garbage collection runs.
        /// </summary>
        static uint _count = 0;

        #region private properties stored and loaded for layout
        string _mounting;
        string _model;
        #endregion

        #region Public methods

        #endregion


        // ***
        // This region includes stub code to get started and code to handle some common basic scenarios
        // ***
        #region Stub code - Invoked by system - DO NOT REMOVE

        public BDewarping_ViewItemManager()
            : base("BDewarping_ViewItemManager")
        {
            _presets = new ArrayList();

            _cameraList = new ArrayList();

            // The loop runs up to and including the maximum, so there are 17 preset slots (0 to
            // 16): 0 is the working view, 1 to 16 are the named presets.
            for (int i = 0; i <= _maxNofPresets; ++i)
                _presets.Add(new Preset());

            // This makes 51 entries. Loading fills entries 1 to 50, so entry 0 only holds a
            // default object.
            for (int i = 0; i <= _maxNofCameraList; ++i)
                _cameraList.Add(new CameraListItemProperties());

            _selectedCameraString = "";
            ++_count;
            _mounting = "Ceiling";
            _model = "Ixdalin IP panoramic 7000; 360";
        }

        ~BDewarping_ViewItemManager()
        {
            _presets.Clear();

            --_count;
        }

        public static uint InstanceCount() { return _count; }


        /// <summary>
        /// Called after properties is loaded from storage.
        /// Use the Get-methods to get the property values.
        /// Initialize internal data structures based in the properties. 
        /// </summary>
        public override void PropertiesLoaded()
        {
            // The camera FQID is the key for every per-camera property. Without it no per-camera
            // value is loaded and the defaults set in the constructor stay in place.
            string selectedCameraFQID = GetProperty(ClientControl.EmbeddedCameraFQIDProperty);
            if (!string.IsNullOrEmpty(selectedCameraFQID))
            {
                // An empty stored value counts as missing, so the constructor default is kept.
                if (GetProperty(propMounting + selectedCameraFQID) != null && GetProperty(propMounting + selectedCameraFQID) != "")
                {
                    _mounting = GetProperty(propMounting + selectedCameraFQID);
                }
                if (GetProperty(propModel + selectedCameraFQID)!=null && GetProperty(propModel + selectedCameraFQID)!="")
                {
                    _model = GetProperty(propModel + selectedCameraFQID);
                }

                FQID fqid = new FQID(selectedCameraFQID);
                _selectedCameraString = selectedCameraFQID;
                _selectedCamera = Configuration.Instance.GetItem(fqid);
                //Loads all the presets & string from the properties xml
                for (int i = 0; i <= _maxNofPresets; ++i)
                {
                    Preset preset =_presets[i] as Preset;
                    // Config is copied as it is, even when it is null. Only a missing Name is
                    // replaced by the empty marker.
                    preset.Config = GetProperty(propPreset + selectedCameraFQID + Convert.ToString(i) + "Config");
                    if (GetProperty(propPreset + selectedCameraFQID + Convert.ToString(i) + "Name") != null)
                        preset.Name = GetProperty(propPreset + selectedCameraFQID + Convert.ToString(i) + "Name");
                    else
                        preset.Name = emptyPresetString;
                    preset = null;
                }
            }

            //Loads the camera list items
            for (int i = 0; i < _maxNofCameraList; ++i)
            {
                // The camera list keys are 1-based, which is why both the slot and the key use
                // i + 1. For example, i = 0 reads "...CameraList1Config" into slot 1.
                CameraListItemProperties cameraListItemProperties = _cameraList[i + 1] as CameraListItemProperties;
                cameraListItemProperties.ItemString = GetProperty(propCameraList + Convert.ToString(i + 1) + "Config");
                if (GetProperty(propCameraList + Convert.ToString(i + 1) + "Name") != null)
                    cameraListItemProperties.Name = GetProperty(propCameraList + Convert.ToString(i + 1) + "Name");
                else
                    cameraListItemProperties.Name = emptyPresetString;
                cameraListItemProperties = null;
            }
        }

        /// <summary>
        /// Generate the user control that should be shown in the view.
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            return new BDewarping_ViewItemUserControl(this);
        }

        /// <summary>
        /// Generate the user control that should be shown in Properties panel.
        /// </summary>
        /// <returns></returns>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return null;
        }

        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            return new BDewarping_PropertiesUserControl_WPF(this);
        }

        #endregion
        // ****

        #region Custom Code
        public Item SelectedCamera
        {
            get
            {
                return _selectedCamera;
            }
            set
            {
                _selectedCamera = value;
                // This stores the FQID as XML. PropertiesLoaded later rebuilds the FQID from that
                // same string, and the mounting, model and preset keys take it as their suffix.
                SetProperty(ClientControl.EmbeddedCameraFQIDProperty, _selectedCamera.FQID.ToXmlNode().OuterXml);
                SaveProperties();
            }
        }

        ///<summary>
        /// Gets the NofPresets 
        ///</summary>
        public ushort NofPresets
        {
            get { return _maxNofPresets; }
        }
        ///<summary>
        /// Gets the NofCameraList 
        ///</summary>
        public ushort NofCameraList
        {
            get { return _maxNofCameraList; }
        }

        ///<summary>
        /// Gets or sets the mounting 
        ///</summary>
        public string Mounting
        {
            get { return _mounting; }
            set
            {
                _mounting = value;
                // When no camera is selected, the value changes only in memory and is not saved to
                // the layout.
                string selectedCameraFQID = GetProperty(ClientControl.EmbeddedCameraFQIDProperty);
                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": ViewItemManager" , "SetMounting: " + value + " fqid: " + selectedCameraFQID);
                if (!string.IsNullOrEmpty(selectedCameraFQID))
                {
                    SetProperty(propMounting + selectedCameraFQID, value);
                    SaveProperties();
                }
            }
        }

        ///<summary>
        /// Gets or sets the model 
        ///</summary>
        public string Model
        {
            get { return _model; }
            set {
                _model = value;
                string selectedCameraFQID = GetProperty(ClientControl.EmbeddedCameraFQIDProperty);
                EnvironmentManager.Instance.Log(false, BDewarping_Definition.StaticName + ": ViewItemManager", "SetModel: " + value + " fqid: " + selectedCameraFQID);
                if (!string.IsNullOrEmpty(selectedCameraFQID))
                {
                    SetProperty(propModel + selectedCameraFQID, value);
                    SaveProperties();
                }
            }
        }

        #region Preset functions
        ///<summary>
        /// Get the preset corresponding to the index.
        ///</summary>
        public Preset GetPreset(int index)
        {
            return _presets[index] as Preset;
        }
        ///<summary>
        /// Sets the preset corresponding to the index.
        ///</summary>
        public void SetPreset(Preset value, int index)
        {
            var app = Application.Current;
            var dispatcher = app?.Dispatcher;

            // Keeps SetPreset on the WPF UI thread. A call from another thread is sent there with
            // a blocking Invoke and then repeated.
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action(() => SetPreset(value, index)));
                return;
            }

            // Proceed only if access is OK
            string selectedCameraFQID = GetProperty(ClientControl.EmbeddedCameraFQIDProperty);


            // When no camera is selected, nothing changes, not even the slot in memory.
            if (!string.IsNullOrEmpty(selectedCameraFQID))
            {
                try
                {
                    _presets[index] = value;
                    // The key is the prefix, the FQID string, the slot index, then "Config" or
                    // "Name". For example, slot 3 gives prefix + fqid + "3Config".
                    SetProperty(propPreset + selectedCameraFQID + index.ToString() + "Config", value.Config);
                    SetProperty(propPreset + selectedCameraFQID + index.ToString() + "Name", value.Name);
                    SaveProperties();

                }
                catch (Exception)
                {

                }
            }
        }
        #endregion
        
        #region Camera list items functions
        ///<summary>
        /// Gets the camera list corresponding to the index.
        ///</summary>
        public CameraListItemProperties GetCameraListItemProperties(int index)
        {
            return _cameraList[index] as CameraListItemProperties;
        }
        ///<summary>
        /// Sets the camera list items corresponding to the index.
        ///</summary>
        public void SetCameraList(CameraListItemProperties value, int index)
        {
            string selectedCameraFQID = GetProperty(ClientControl.EmbeddedCameraFQIDProperty);
            {
                try
                {
                    // Unlike SetPreset, this does not check for a selected camera, because the
                    // camera list keys leave out the FQID. The index should be 1 to 50 to line up
                    // with the keys that PropertiesLoaded reads.
                    _cameraList[index] = value;
                    SetProperty(propCameraList + Convert.ToString(index) + "Config", value.ItemString);
                    SetProperty(propCameraList + Convert.ToString(index) + "Name", value.Name);
                    SaveProperties();
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        #endregion

    }
}
