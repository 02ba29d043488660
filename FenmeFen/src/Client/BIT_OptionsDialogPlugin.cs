/*
 * Keeps the plugin's display settings in static properties: it loads them from the option store
 * when an instance is built, hands them to a BIT_OptionsUserControl for editing, and writes them
 * back. The constructor reads each stored string with invariant-culture conversions and falls back
 * to built-in defaults. GenerateUserControl copies the statics into a new control, SaveChanges
 * copies the control's values back into the statics, and Close or the finalizer writes every
 * static as a string and saves the store. Because the settings are static, all instances share one
 * copy, and each new instance's constructor overwrites what an earlier one loaded.
 */
using System;
using System.Net;
using System.Drawing;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace FenmeFen.Client
{
    /// <summary>
    /// The settings below are static, so they outlive any one dialog instance and are shared by
    /// every instance of this class.
    /// </summary>
    class BIT_OptionsDialogPlugin : OptionsDialogPlugin
    {
        /// <summary>
        /// Set by GenerateUserControl and read by SaveChanges. It is null before the dialog control
        /// is generated and after SaveChanges or Close; while it is null, SaveChanges leaves every
        /// static setting unchanged.
        /// </summary>
        private BIT_OptionsUserControl _userControl = null;

        // Properties

        internal static bool EnablePlugin
        {
            get;
            set;
        }
        internal static bool EnableKeepAlive
        {
            get;
            set;
        }
        internal static bool EnableObjectClassification
        {
            get;
            set;
        }
        internal static bool EnableProperties
        {
            get;
            set;
        }
        internal static bool EnableNativeOverlays
        {
            get;
            set;
        }
        internal static bool EnableObjectTrajectory
        {
            get;
            set;
        }
        internal static bool EnableCounter
        {
            get;
            set;
        }
        /// <summary>
        /// Stored as integer text and parsed with Convert.ToInt16, so the value must fit in
        /// -32768..32767. Anything else throws and sends the constructor to its fallback block,
        /// which sets 2; when no value is stored at all, the constructor sets 0.
        /// </summary>
        internal static int EnableLiveBB
        {
            get;
            set;
        }
        /// <summary>
        /// Follows the same parsing rules as EnableLiveBB: 0 when nothing is stored, 2 when the
        /// fallback block runs.
        /// </summary>
        internal static int EnablePlayBackBB
        {
            get;
            set;
        }
        /// <summary>
        /// Serves as the marker for the whole color and font group. The constructor and
        /// GenerateUserControl test only this property for null to decide whether the other colors
        /// and fonts hold loaded values or need defaults.
        /// </summary>
        internal static string ColorRegularObject
        {
            get;
            set;
        }
        internal static string ColorAlarmObject
        {
            get;
            set;
        }
        internal static string ColorThermalObject
        {
            get;
            set;
        }
        internal static string ColorThermalAlarmObject
        {
            get;
            set;
        }
        internal static string ColorObjectTrace
        {
            get;
            set;
        }
        internal static string ColorSmokeObject
        {
            get;
            set;
        }
        internal static string ColorFireObject
        {
            get;
            set;
        }
        internal static string ColorOutOfBounds
        {
            get;
            set;
        }
        internal static string ColorCounter
        {
            get;
            set;
        }
        /// <summary>
        /// When built from the defaults, this holds FontConverter text passed through
        /// WebUtility.HtmlEncode, so an ampersand in a font name becomes &amp;amp;. Values taken
        /// from the control in SaveChanges are stored exactly as the control returns them.
        /// </summary>
        internal static string FontCounter
        {
            get;
            set;
        }
        internal static string FontObjattributes
        {
            get;
            set;
        }
        internal static string ColorObjattr
        {
            get;
            set;
        }
        // Heatmap
      
        public static decimal ThresholdPercentage
        {
            // Only this class sets it, in the constructor and in SaveChanges. It is written as
            // invariant-culture decimal text, so 30.5 round-trips as "30.5" under any regional
            // setting.
            get; private set;
        }
        /// <summary>
        /// Unlike ThresholdPercentage, this one can be set from outside the class. The constructor
        /// gives it 20 when no value is stored or when its fallback block runs.
        /// </summary>
        public static decimal MaxNofObjects { get; set; }
        // ObjectProperties
        internal static string ColorObjectProperties
        {
            get;
            set;
        }
        internal static string FontObjectProperties
        {
            get;
            set;
        }

        // Properties - end

        internal static Color defaultAlarmObjectColor = Color.Red;
        /// <summary>
        /// These defaults feed only the constructor's first-run branch, which converts each one to
        /// HTML color text or encoded font text before storing it in the string properties. The
        /// three Font objects are created once per application domain.
        /// </summary>
        internal static Color defaultFireObjectColor = Color.Tomato;
        internal static Color defaultNormalObjectColor = Color.Wheat;
        internal static Color defaultObjectTrajectoryColor = Color.Green;
        internal static Color defaultSmokeObjectColor = Color.OrangeRed;
        internal static Color defaultThermalAlarmColor = Color.Orange;
        internal static Color defaultThermalObjectColor = Color.DarkOrange;
        internal static Color defaultOOBColor = Color.CornflowerBlue;
        internal static Font defaultCounterFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        internal static Color defaultCounterColor = Color.LightGray;
        internal static Font defaultObjattrFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        internal static Color defaultObjattrColor = Color.LightGray;
        internal static Font defaultObjectPropertiesFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        internal static Color defaultObjectPropertiesColor = Color.Black;

        /// <summary>
        /// These strings are the keys in the option store. Changing one makes the constructor miss
        /// the value saved under the old key and fall back to that setting's default.
        /// </summary>
        private const string propEnabled = "FenmeFen2.propEnabled"; // plugin functionality enabled
        private const string propEnabledKeepAlive = "FenmeFen2.propEnabledKeepAlive"; // metadata keep_alive
        /// <summary>
        /// This key is public, unlike the others, so other code can read it as a constant.
        /// </summary>
        public const string propEnabledObjects = "FenmeFen2.propEnabledObjects"; // classification of objects
        private const string propEnabledProperties = "FenmeFen2.propEnabledProperties"; // metadata showing objects properties
        private const string propEnabledObjectTrajectory = "FenmeFen2.propEnabledCounter";     // object trajectory overlays
        private const string propEnabledCounter = "FenmeFen2.propEnabledObjectTrajectory";     // counter overlay
        private const string propEnabledLiveBB = "FenmeFen2.propEnabledLiveBB";     // bounding box live
        private const string propEnabledPlayBackBB = "FenmeFen2.propEnabledPlayBackBB";     // bounding box playback
        private const string propColorRegularObject = "FenmeFen2.propColorRegularObject";
        private const string propColorAlarmObject = "FenmeFen2.propColorAlarmObject";
        private const string propColorThermalObject = "FenmeFen2.propColorThermalObject";
        private const string propColorThermalAlarmObject = "FenmeFen2.propColorThermalAlarmObject";
        private const string propColorObjectTrace = "FenmeFen2.propColorObjectTrace";
        private const string propColorFireObject = "FenmeFen2.propColorFireObject";
        private const string propColorSmokeObject = "FenmeFen2.propColorSmokeObject";
        private const string propColorOOB = "FenmeFen2.propColorOOB";
        private const string propColorCounter = "FenmeFen2.propColorCounter";
        private const string propFontCounter = "FenmeFen2.propFontCounter";
        private const string propFontObjattr = "FenmeFen2.propFontObjattr";
        private const string propColorObjattr = "FenmeFen2.propColorObjattr";
        private const string propColorObjectProp = "FenmeFen2.propColorObjectProp";
        private const string propFontObjectProp = "FenmeFen2.propFontObjectProp";
        private const string propEnableNativeOverlays = "FenmeFen2.propNativeOverlaysProp";
        // Heatmap

        private readonly string propPercentage = "FenmeFen2.propPercentage";
        /// <summary>
        /// The two heatmap keys are readonly instance fields rather than constants, but they are
        /// used in the same way as the constant keys.
        /// </summary>
        private readonly string propMaxNofObjects = "FenmeFen2.propNofMaxObjects";

        /// <summary>
        /// If the OS check fails, the constructor sends a warning and returns. Otherwise it loads
        /// the store (only when the client is online) and then fills the static settings in two
        /// independent try blocks.
        /// </summary>
        public BIT_OptionsDialogPlugin()
        {
            Version osVersion = System.Environment.OSVersion.Version;
            // Folds the OS version into a single number, Major + Minor/10. Windows 7 reports 6.1,
            // giving 6.1, which is below 6.2 and triggers the warning; Windows 8 reports 6.2,
            // which passes.
            if (osVersion.Major + Convert.ToDouble(osVersion.Minor) / 10 < 6.2)
            {
                // Configure failure message
                SmartClientMessageData failureMessage = new SmartClientMessageData();
                // A fresh object serves as the message identifier, so each warning gets its own
                // identity.
                failureMessage.MessageId = new object();

                // Name is the overridden property further down, so the warning starts with the
                // plugin's display name.
                failureMessage.Message = Name + " disabled - OS needs to be Windows 8 or above.";
                failureMessage.IsClosable = true;
                failureMessage.MessageType = SmartClientMessageDataType.Warning;

                Message message = new Message(SmartClientMessageDefinition.SmartClientMessageCommand, failureMessage);
                VideoOS.Platform.EnvironmentManager.Instance.SendMessage(message);
                // Returning here skips all loading, so the static settings keep whatever values
                // they already had. In a first instance these are the type defaults (false, 0,
                // null), and GenerateUserControl treats the null ColorRegularObject as a request
                // for control defaults.
                return;
            }

            // Load properties

            if (EnvironmentManager.Instance.SmartClientInOfflineMode == false)
            {
                // In offline mode the store is not loaded, but the reads below still run.
                LoadProperties(true);
            }

            // Each setting below follows one pattern: a null from GetProperty means nothing is
            // stored and a fixed default is used, while any stored text is converted with
            // invariant culture. Convert.ToBoolean accepts "True" or "False" in any letter case.
            try
            {
                // General Setting/s
                // Enable/Disable flag for our plugin
                string prop = GetProperty(propEnabled);
                if (prop == null)
                {
                    EnablePlugin = true;
                }
                else
                {
                    EnablePlugin = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                //Keepalive flag 
                prop = GetProperty(propEnabledKeepAlive);
                if (prop == null)
                {
                    EnableKeepAlive = true;
                }
                else
                {
                    EnableKeepAlive = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                //Object Classification flag 
                prop = GetProperty(propEnabledObjects);
                if (prop == null)
                {
                    EnableObjectClassification = false;
                }
                else
                {
                    EnableObjectClassification = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                // Object trajectory flag
                prop = GetProperty(propEnabledObjectTrajectory);
                if (prop == null)
                {
                    EnableObjectTrajectory = true;
                }
                else
                {
                    EnableObjectTrajectory = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                //Counter flag 
                prop = GetProperty(propEnabledCounter);
                if (prop == null)
                {
                    EnableCounter = true;
                }
                else
                {
                    EnableCounter = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                // Live bounding box flag
                prop = GetProperty(propEnabledLiveBB);
                if (prop == null)
                {
                    EnableLiveBB = 0;
                }
                else
                {
                    // Convert.ToInt16 throws on text such as "abc" or "40000", which jumps to the
                    // catch below with every later setting in this block left unread.
                    EnableLiveBB = Convert.ToInt16(prop, CultureInfo.InvariantCulture);
                }

                // Playback bounding box flag
                prop = GetProperty(propEnabledPlayBackBB);
                if (prop == null)
                {
                    EnablePlayBackBB = 0;
                }
                else
                {
                    EnablePlayBackBB = Convert.ToInt16(prop, CultureInfo.InvariantCulture);
                }

                // Properties flag
                prop = GetProperty(propEnabledProperties);
                if (prop == null)
                {
                    EnableProperties = false;
                }
                else
                {
                    EnableProperties = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }

                //Native overlays flag 
                prop = GetProperty(propEnableNativeOverlays);
                if (prop == null)
                {
                    EnableNativeOverlays = false;
                    }
                else
                {
                    EnableNativeOverlays = Convert.ToBoolean(prop, CultureInfo.InvariantCulture);
                }
                // Heatmap - start

                prop = GetProperty(propMaxNofObjects);
                if (prop == null)
                {
                    // MaxNofObjects and ThresholdPercentage are parsed as decimals with invariant
                    // culture, so the stored text must use a dot separator, as in "12.5".
                    MaxNofObjects = 20;
                }
                else
                {
                    MaxNofObjects = Convert.ToDecimal(prop, CultureInfo.InvariantCulture);
                }

                // Percentage 
                prop = GetProperty(propPercentage);
                if (prop == null)
                {
                    ThresholdPercentage = 30;
                }
                else
                {
                    ThresholdPercentage = Convert.ToDecimal(prop, CultureInfo.InvariantCulture);
                }

                // Heatmap - end
            }

            catch
            {
                // Backwards compatibility with previous version of plugin
                // allowing overlays and object trajectory to be displayed

                // Enable/Disable flag for our plugin
                EnablePlugin = true;
                // Keepalive flag - enable to show overlays
                EnableKeepAlive = true;

                // Object trajectory overlays
                EnableObjectTrajectory = true;

                // Counter
                EnableCounter = true;

                // Bounding boxes live and playback
                EnableLiveBB = 2;
                EnablePlayBackBB = 2;
                // Heatmap

                MaxNofObjects = 20;

                ThresholdPercentage = 30;
            }

            // Remaining settings
            try
            {
                // Only the regular-object color key is checked. If it is present, every other
                // color and font key is read as is, without a null check of its own.
                string prop = GetProperty(propColorRegularObject);

                if (prop == null)
                {
                    // Initialize useful defaults

                    ColorRegularObject = ColorTranslator.ToHtml(defaultNormalObjectColor);
                    ColorAlarmObject = ColorTranslator.ToHtml(defaultAlarmObjectColor);
                    ColorFireObject = ColorTranslator.ToHtml(defaultFireObjectColor);
                    ColorObjectTrace = ColorTranslator.ToHtml(defaultObjectTrajectoryColor);
                    ColorSmokeObject = ColorTranslator.ToHtml(defaultSmokeObjectColor);
                    ColorThermalAlarmObject = ColorTranslator.ToHtml(defaultThermalAlarmColor);
                    ColorThermalObject = ColorTranslator.ToHtml(defaultThermalObjectColor);
                    ColorOutOfBounds = ColorTranslator.ToHtml(defaultOOBColor);
                    ColorCounter = ColorTranslator.ToHtml(defaultCounterColor);
                    ColorObjattr = ColorTranslator.ToHtml(defaultObjattrColor);
                    FontConverter cft = new FontConverter();
                    // Each font is turned into FontConverter text and then HTML-encoded, which is
                    // the form DumpProperties later writes to the store.
                    FontCounter = WebUtility.HtmlEncode(cft.ConvertToString(defaultCounterFont));
                    FontConverter cfo = new FontConverter();
                    FontObjattributes = WebUtility.HtmlEncode(cfo.ConvertToString(defaultObjattrFont));

                    ColorObjectProperties = ColorTranslator.ToHtml(defaultObjectPropertiesColor);
                    FontConverter cfp = new FontConverter();
                    FontObjectProperties = WebUtility.HtmlEncode(cfp.ConvertToString(defaultObjectPropertiesFont));
                }
                else
                {
                    // This re-reads the same key already held in prop, so ColorRegularObject gets
                    // the same stored text.
                    ColorRegularObject = GetProperty(propColorRegularObject);
                    ColorAlarmObject = GetProperty(propColorAlarmObject);
                    ColorFireObject = GetProperty(propColorFireObject);
                    ColorObjectTrace = GetProperty(propColorObjectTrace);
                    ColorSmokeObject = GetProperty(propColorSmokeObject);
                    ColorThermalAlarmObject = GetProperty(propColorThermalAlarmObject);
                    ColorThermalObject = GetProperty(propColorThermalObject);
                    ColorOutOfBounds = GetProperty(propColorOOB);
                    ColorCounter = GetProperty(propColorCounter);
                    FontCounter = GetProperty(propFontCounter);
                    FontObjattributes = GetProperty(propFontObjattr);
                    ColorObjattr = GetProperty(propColorObjattr);

                    ColorObjectProperties = GetProperty(propColorObjectProp);
                    FontObjectProperties = GetProperty(propFontObjectProp);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// The finalizer also writes and saves the settings, so the values are persisted even if
        /// Close is never called. It runs on the finalizer thread at a time the garbage collector
        /// chooses; Close, which saves them itself, suppresses it.
        /// </summary>
        ~BIT_OptionsDialogPlugin()
        {
            // DumpProperties calls SetProperty outside its own try block, so an exception there
            // would be raised on the finalizer thread.
            DumpProperties();
            _userControl = null;
        }

        /// <summary>
        /// Builds a fresh control on every call and keeps it in _userControl, replacing any earlier
        /// one. SaveChanges later reads back only from this latest control.
        /// </summary>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // Preconfigure with plugin properties if they exist
            _userControl = new BIT_OptionsUserControl();

            _userControl.EnablePlugin = EnablePlugin;
            _userControl.EnableKeepAlive = EnableKeepAlive;
            _userControl.EnableObjectClassification = EnableObjectClassification;
            _userControl.EnableProperties = EnableProperties;
            _userControl.EnableNativeOverlays = EnableNativeOverlays;
            _userControl.EnableObjectTrajectory = EnableObjectTrajectory;
            _userControl.EnableCounter = EnableCounter;
            _userControl.EnableLiveBB = EnableLiveBB;
            _userControl.EnablePlayBackBB = EnablePlayBackBB;
            // ThresholdPercentage / MaxNofObjects
            _userControl.ThresoldPercentae = ThresholdPercentage;
            _userControl.MaxNumberOfObjects = MaxNofObjects;

            // A null ColorRegularObject means the constructor never loaded the color group, for
            // example after the early OS-version return. The control then fills all colors and
            // fonts from its own defaults instead of receiving null strings.
            if (ColorRegularObject == null)
            {
                // Initialize useful defaults
                _userControl.DefaultColors();
                _userControl.DefaultCounterColors();
                _userControl.DefaultCounterFont();
                _userControl.DefaultObjattrColors();
                _userControl.DefaultObjattrFont();

                _userControl.DefaultObjectPropertiesColors();
                _userControl.DefaultObjectPropertiesFont();
            }
            else
            {
                _userControl.ColorAlarmObject = ColorAlarmObject;
                _userControl.ColorFireObject = ColorFireObject;
                _userControl.ColorObjectTrajectory = ColorObjectTrace;
                _userControl.ColorRegularObject = ColorRegularObject;
                _userControl.ColorSmokeObject = ColorSmokeObject;
                _userControl.ColorThermalAlarmObject = ColorThermalAlarmObject;
                _userControl.ColorThermalObject = ColorThermalObject;
                _userControl.ColorOutOfBounds = ColorOutOfBounds;
                _userControl.ColorCounter = ColorCounter;
                _userControl.ColorObjattr = ColorObjattr;
                _userControl.FontCounter = FontCounter;
                _userControl.FontObjattr = FontObjattributes;

                _userControl.ColorObjectProp = ColorObjectProperties;
                _userControl.FontObjectProp = FontObjectProperties;
            }

            return _userControl;
        }

        public static void Export(string xmlPath)
        {
        }

        /// <summary>
        /// Saving here and then suppressing the finalizer means the settings are written once on
        /// Close rather than again at collection time.
        /// </summary>
        public override void Close()
        {
            DumpProperties();
            _userControl = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes every static setting to the store as text and then saves the store. Booleans
        /// become "True" or "False", and numbers use invariant culture, matching the constructor's
        /// parsing so values round-trip on any regional setting.
        /// </summary>
        void DumpProperties()
        {
            SetProperty(propEnabled, EnablePlugin.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledKeepAlive, EnableKeepAlive.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledObjects, EnableObjectClassification.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledProperties, EnableProperties.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnableNativeOverlays, EnableNativeOverlays.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledObjectTrajectory, EnableObjectTrajectory.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledCounter, EnableCounter.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledLiveBB, EnableLiveBB.ToString(CultureInfo.InvariantCulture));
            SetProperty(propEnabledPlayBackBB, EnablePlayBackBB.ToString(CultureInfo.InvariantCulture));

            // Colors and fonts are passed as they are held, including a null if the color group
            // was never loaded.
            SetProperty(propColorRegularObject, ColorRegularObject);
            SetProperty(propColorAlarmObject, ColorAlarmObject);
            SetProperty(propColorFireObject, ColorFireObject);
            SetProperty(propColorObjectTrace, ColorObjectTrace);
            SetProperty(propColorSmokeObject, ColorSmokeObject);
            SetProperty(propColorThermalAlarmObject, ColorThermalAlarmObject);
            SetProperty(propColorThermalObject, ColorThermalObject);
            SetProperty(propColorOOB, ColorOutOfBounds);
            SetProperty(propColorCounter, ColorCounter);
            SetProperty(propFontCounter, FontCounter);
            SetProperty(propColorObjattr, ColorObjattr);
            SetProperty(propFontObjattr, FontObjattributes);
            // Heatmap
            SetProperty(propPercentage, ThresholdPercentage.ToString(CultureInfo.InvariantCulture));
            SetProperty(propMaxNofObjects, MaxNofObjects.ToString(CultureInfo.InvariantCulture));

            SetProperty(propColorObjectProp, ColorObjectProperties);
            SetProperty(propFontObjectProp, FontObjectProperties);

            try
            {
                // A failure to save is swallowed, so the values set above stay unsaved with no
                // sign to the caller.
                SaveProperties(true);
            }
            catch
            {
            }
        }

        public override Guid Id
        {
            get
            {
                // The same identifier is returned on every call, so it must stay fixed for the
                // plugin to keep one identity.
                return new Guid("36A69E0D-D7B2-423A-9384-5911C754CD25");
            }
        }

        public override void Init()
        {
        }

        public override string Name
        {
            get
            {
                // This name is also the prefix of the OS-version warning built in the constructor.
                return "Ixdalin Enhanced Metadata";
            }
        }

        /// <summary>
        /// Copies the dialog's values into the static settings but does not persist them; they
        /// reach the store only when DumpProperties runs from Close or the finalizer. It always
        /// returns true.
        /// </summary>
        public override bool SaveChanges()
        {
            if (_userControl != null)
            {
                EnablePlugin = _userControl.EnablePlugin;
                EnableKeepAlive = _userControl.EnableKeepAlive;
                EnableObjectClassification = _userControl.EnableObjectClassification;
                EnableProperties = _userControl.EnableProperties;
                EnableNativeOverlays = _userControl.EnableNativeOverlays;
                EnableObjectTrajectory = _userControl.EnableObjectTrajectory;
                EnableCounter = _userControl.EnableCounter;
                EnableLiveBB = _userControl.EnableLiveBB;
                EnablePlayBackBB = _userControl.EnablePlayBackBB;

                ColorAlarmObject = _userControl.ColorAlarmObject;
                ColorFireObject = _userControl.ColorFireObject;
                ColorObjectTrace = _userControl.ColorObjectTrajectory;
                ColorRegularObject = _userControl.ColorRegularObject;
                ColorSmokeObject = _userControl.ColorSmokeObject;
                ColorThermalAlarmObject = _userControl.ColorThermalAlarmObject;
                ColorThermalObject = _userControl.ColorThermalObject;
                ColorOutOfBounds = _userControl.ColorOutOfBounds;
                ColorCounter = _userControl.ColorCounter;
                ColorObjattr = _userControl.ColorObjattr;
                FontCounter = _userControl.FontCounter;
                FontObjattributes = _userControl.FontObjattr;

                ColorObjectProperties = _userControl.ColorObjectProp;
                FontObjectProperties = _userControl.FontObjectProp;
                ThresholdPercentage = _userControl.ThresoldPercentae;
                MaxNofObjects = _userControl.MaxNumberOfObjects;
            }

            // Clearing the control means a second SaveChanges without a new GenerateUserControl
            // leaves the settings untouched.
            _userControl = null;

            return true;
        }
    }
}
