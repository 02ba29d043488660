/*
 * Holds the snapshot path, image format and warning settings in static properties shared by every
 * instance. When online they are loaded from the plugin property bag; when offline they come from
 * an XML file under the client's Data folder. The options dialog edits them through a freshly
 * generated user control, and SaveChanges copies the control's values back into the statics.
 * DumpProperties writes the statics to the property bag and saves it, and Close, Export and the
 * finalizer each call it. Export also writes the serialized bag to an XML file with the same name
 * the offline path reads.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace WelriZa.Client
{
    internal class BDewarping_OptionsDialogPlugin : OptionsDialogPlugin
    {
        /// <summary>
        /// Created by the first instance constructed while it is still null, then shared by all
        /// later instances.
        /// </summary>
        internal static Mutex _dictMutex;

        /// <summary>
        /// These are the keys under which the settings are kept in the plugin property bag; every
        /// value is stored as a string.
        /// </summary>
        private const string propSnapPath = "WelriZa.ODP.SnapPathNew";
        private const string propFormat = "WelriZa.ODP.Format";
        private const string propSeiString = "WelriZa.ODP.SEIString";
        private const string propWarnings = "WelriZa.ODP.DisableWarnings";

        private BDewarping_OptionsUserControl _userControl;

        /// <summary>
        /// Static, so a value set through one instance is what every instance and the rest of the
        /// plugin read.
        /// </summary>
        internal static bool UsePNG { get; set; }

        internal static bool DisableWarnings { get; set; }

        internal static string SnapshotPath { get; set; }


        /// <summary>
        /// The finalizer also saves, on the finalizer thread, for an instance that was never closed:
        /// Close has saved already and suppresses it.
        /// </summary>
        ~BDewarping_OptionsDialogPlugin()
        {
            DumpProperties();
            _userControl = null;
        }

        public BDewarping_OptionsDialogPlugin()
        {
            if (_dictMutex == null)
            {
                _dictMutex = new Mutex();
            }
            if (EnvironmentManager.Instance.SmartClientInOfflineMode == false)
            {
                // Load ODP property bag
                LoadProperties(false);
            }
            else
            {
                // Offline, settings come from the file that Export writes, looked up in a Data
                // folder one level above the application base directory.
                string fileName = AppDomain.CurrentDomain.BaseDirectory + "..\\Data\\IxdalinDeawarpingOptions.xml";
                if (File.Exists(fileName))
                {
                    // load from disk
                    string xmlDocumentTxt = File.ReadAllText(fileName);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlDocumentTxt);
                    // Fills the property bag from the file's root element, so the GetProperty
                    // calls below read the file's values.
                    Deserialize(xmlDocument.DocumentElement);
                    xmlDocument = null;
                }
                else
                {
                    // Construction continues after this message, and the settings below still get
                    // assigned.
                    System.Windows.Forms.MessageBox.Show(null, "Config data for the SelmeTia not found", "Error",
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }

            // Initialize form values
            try
            {
                // A missing key selects PNG. A stored value that Convert.ToBoolean cannot parse,
                // such as "yes", throws and selects false instead. "True" or "false" in any letter
                // case parse normally.
                string usePNGstring = GetProperty(propFormat);
                if (usePNGstring == null)
                {
                    UsePNG = true;
                }
                else
                {
                    UsePNG = Convert.ToBoolean(usePNGstring);
                }
            }
            catch
            {
                UsePNG = false;
            }

            try
            {
                // A missing value and an unparsable value both leave warnings enabled
                // (DisableWarnings false).
                string disableWarningString = GetProperty(propWarnings);
                if (disableWarningString == null)
                {
                    DisableWarnings = false;
                }
                else
                {
                    DisableWarnings = Convert.ToBoolean(disableWarningString);
                }
            }
            catch
            {
                DisableWarnings = false;
            }

            try
            {
                string snapPath = GetProperty(propSnapPath);
                // A missing or empty path falls back to the user's desktop folder, and so does any
                // exception while reading it.
                if ((snapPath == null) || (snapPath == string.Empty))
                {
                    SnapshotPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                else
                {
                    SnapshotPath = snapPath;
                }
            }
            catch
            {
                SnapshotPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }

        /// <summary>
        /// Creates the user control to be shown.
        /// </summary>
        /// <returns>The OptionDialogUserControl</returns>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // A new control is built each time and seeded from the statics, so edits that were
            // never saved in an earlier control are not carried over.
            _userControl = new BDewarping_OptionsUserControl();

            _userControl.SnapshotPath = SnapshotPath;
            _userControl.UsePNG = UsePNG;
            _userControl.DisableWarnings = DisableWarnings;
            return _userControl;
        }

        public void Export(string xmlPath)
        {
            // Saves first so that the serialized bag holds the current static values.
            DumpProperties();
            // File.CreateText overwrites any existing file of that name; the name matches the one
            // the constructor reads in offline mode.
            using (StreamWriter outputFile = File.CreateText(xmlPath + "\\IxdalinDeawarpingOptions.xml"))
            {
                outputFile.WriteLine(SerializeToXmlNode().OuterXml);
            }
        }

        public override void Close()
        {
            DumpProperties();
            _userControl = null;
            // The settings are already saved here, so the finalizer is suppressed and does not
            // save them a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies the statics into the property bag as strings and then saves the bag.
        /// bool.ToString gives "True" or "False", which Convert.ToBoolean reads back in the
        /// constructor.
        /// </summary>
        private void DumpProperties()
        {
            SetProperty(propSnapPath, SnapshotPath);
            SetProperty(propFormat, UsePNG.ToString());
            SetProperty(propWarnings, DisableWarnings.ToString());
            SaveProperties(false);
        }

        /// <summary>
        /// A new Guid is parsed on each read, but the value never changes.
        /// </summary>
        public override Guid Id => new Guid("36A69E0D-D7B2-423A-9384-5911C754CD25");

        public override void Init()
        {
        }

        public override string Name => "WelriZa";

        /// <summary>
        /// Called when the user click "OK" or "Accept" in the options dialog.
        /// </summary>
        /// <returns>
        /// 	<c>true</c>, if changes were accepted
        /// 	<c>false</c>, if changes could not be accepted.
        ///        The "Options dialog" will remain visible if false is returned.
        /// </returns>
        public override bool SaveChanges()
        {
            // The statics take the control's values only if a control was generated. The control
            // is dropped either way, so a second SaveChanges without a new GenerateUserControl
            // keeps the statics as they are. Nothing is written to the property bag here; that
            // happens only in DumpProperties.
            if (_userControl != null)
            {
                SnapshotPath = _userControl.SnapshotPath;
                UsePNG = _userControl.UsePNG;
                DisableWarnings = _userControl.DisableWarnings;
            }
            _userControl = null;

            // Always accepts, so this plugin never keeps the options dialog open.
            return true;
        }
    }
}
