/*
 * Provides the plugin's page in the options dialog: the form's check boxes, combo boxes, number
 * boxes and font dialogs hold every setting, and public properties read and write them directly,
 * so the controls themselves are the only store. Colours for object types are kept inside the
 * small image of each colour swatch, in its top-left 2×2 pixels, and pass in and out as HTML
 * colour strings. Clicking a swatch opens a colour picker through ModifyAndStoreColor, which picks
 * the matching property from the swatch's Tag. The reset button and DefaultColors run the same
 * method with the defaults from BIT_OptionsDialogPlugin instead of asking the user.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using FenmeFen.Properties;
using FenmeFen.Translation;
using System.Net;
using VideoOS.Platform.Data;
using System.IdentityModel.Tokens;
using System.Linq;


namespace FenmeFen.Client
{
    /// <summary>
    /// The UserControl that is shown in the option dialog.
    /// </summary>
    /// <remarks>
    /// Inherit from VideoOS.Platform.Client.OptionsDialogUserControl.
    /// </remarks>
	public partial class BIT_OptionsUserControl : OptionsDialogUserControl
	{
        public BIT_OptionsUserControl()
        {
            // Must run first, since the tooltips and the bitmap edit below use the controls it
            // creates.
            InitializeComponent();

            // One ToolTip instance serves every control below; check boxes not added to any
            // container still get a tip, but it only shows if they are placed on the form.
            ToolTip toolTip1 = new ToolTip();

            // Set up the ToolTip text for the Button and Checkbox.
            toolTip1.SetToolTip(this.checkBoxEnablePlugin, "Enable/Disable Plugin.");
            toolTip1.SetToolTip(this.CheckBoxKeepAlive, "Enable/Disable PTZ keep alive functionality to reduce initial PTZ delay.");
            toolTip1.SetToolTip(this.CheckBoxEnableDisableObjectClassification, "Enable/Disable object classification.");
            toolTip1.SetToolTip(this.CheckBoxEnableDisableProperties, "Enable/Disable Properties.");
            toolTip1.SetToolTip(this.CheckBoxEnableDisableMilestoneBB, "Enable/Disable Milestone's bounding boxes.");
            toolTip1.SetToolTip(this.CheckBoxObjectTrajectory, Strings.CheckBoxObjectTrajectory);
            toolTip1.SetToolTip(this.CheckBoxCounter, Strings.CheckBoxCounter);
            toolTip1.SetToolTip(this.ComboBoxBBorShapesLiveMode, Strings.ComboBoxBBorShapesLiveMode);
            toolTip1.SetToolTip(this.ComboBoxBBorShapesPlaybackMode, Strings.ComboBoxBBorShapesPlaybackMode);
            toolTip1.SetToolTip(this.NumericUpDownMaxCount, Strings.NumericUpDownMaxCount);
            toolTip1.SetToolTip(this.NumericUpDownPercentage, Strings.NumericUpDownPercentage);

            // Paints the 2×2 corner that the colour getters read, so the normal-object swatch
            // starts out red before any stored setting is loaded.
            Bitmap bm = Resources.ColorSelection;
            bm.SetPixel(0, 0, Color.Red);
            bm.SetPixel(0, 1, Color.Red);
            bm.SetPixel(1, 1, Color.Red);
            bm.SetPixel(1, 0, Color.Red);
            _pictureBoxNormalObject.Image = bm;
        }
        public bool EnablePlugin
        {
            get { return checkBoxEnablePlugin.Checked; }
            set { checkBoxEnablePlugin.Checked = value; }
        }

        /// <summary>
        /// This check box is hidden by the designer but still keeps its Checked state, which starts
        /// as true.
        /// </summary>
        public bool  EnableKeepAlive
        {
            get { return CheckBoxKeepAlive.Checked; }
            set { CheckBoxKeepAlive.Checked = value; }
        }

        /// <summary>
        /// This check box and the one behind EnableProperties are not added to any container in
        /// InitializeComponent, so the user cannot see them and only this setter changes them.
        /// </summary>
        public bool EnableObjectClassification
        {
            get { return CheckBoxEnableDisableObjectClassification.Checked; }
            set { CheckBoxEnableDisableObjectClassification.Checked = value; }
        }

        public bool EnableProperties
        {
            get { return CheckBoxEnableDisableProperties.Checked; }
            set { CheckBoxEnableDisableProperties.Checked = value; }
        }

        public bool EnableNativeOverlays
        {
            get { return CheckBoxEnableDisableMilestoneBB.Checked; }
            set { CheckBoxEnableDisableMilestoneBB.Checked = value; }
        }

        public bool EnableObjectTrajectory
        {
            get { return CheckBoxObjectTrajectory.Checked; }
            set { CheckBoxObjectTrajectory.Checked = value; }
        }

        public bool EnableCounter
        {
            get { return CheckBoxCounter.Checked; }
            set {  CheckBoxCounter.Checked = value ; }
        }

        /// <summary>
        /// The index follows the designer's item order: 0 disable, 1 bounding boxes, 2 shapes, and
        /// -1 when nothing is selected; any other value makes the ComboBox throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int EnableLiveBB
        {
            get { return ComboBoxBBorShapesLiveMode.SelectedIndex; }
            set { ComboBoxBBorShapesLiveMode.SelectedIndex = value; }
        }

        /// <summary>
        /// Uses the same 0 to 2 index scheme as EnableLiveBB, read from the playback-mode combo
        /// box.
        /// </summary>
        public int EnablePlayBackBB
        {
            get { return ComboBoxBBorShapesPlaybackMode.SelectedIndex; }
            set { ComboBoxBBorShapesPlaybackMode.SelectedIndex = value; }
        }

        /// <summary>
        /// The designer sets the minimum and starting value to 10 and leaves the default maximum of
        /// 100; a value outside that range makes NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        public decimal MaxNumberOfObjects
        {
            get { return NumericUpDownMaxCount.Value; }
            set { NumericUpDownMaxCount.Value = value; }
        }

        /// <summary>
        /// Keeps the NumericUpDown default range of 0 to 100 and starts at 30.
        /// </summary>
        public decimal ThresoldPercentae
        {
            get { return NumericUpDownPercentage.Value; }
            set { NumericUpDownPercentage.Value = value; }
        }


        /// <summary>
        /// Calculates and returns an array list of all the 'checked' nodes.
        /// </summary>
        private static List<string> CheckedNames(TreeNodeCollection theNodes)
        {
            // Walks the tree depth-first, adding a node before its children and visiting children
            // even when the parent is unchecked; for A (checked) holding B (unchecked) holding C
            // (checked) the result is ["A", "C"], and a null collection gives an empty list.
            List<string> theCheckedList = new List<string>();
            if (theNodes != null)
            {
                foreach (TreeNode n in theNodes)
                {
                    if (n.Checked)
                    {
                        theCheckedList.Add(n.Text);
                    }
                    theCheckedList.AddRange(CheckedNames(n.Nodes));
                }
            }
            return theCheckedList;
        }

        public string ColorRegularObject
        {
            // Reads back pixel (0,0) only; ToHtml writes just red, green and blue, so a pure red
            // pixel returns "#FF0000" and any alpha is lost.
            get { return ColorTranslator.ToHtml((_pictureBoxNormalObject.Image as Bitmap).GetPixel(0, 0)); }
            internal set { 
                // The setter requires the image to be a Bitmap and the string to be a colour
                // FromHtml accepts; otherwise it throws, and ModifyAndStoreColor's catch swallows
                // that.
                var bm = _pictureBoxNormalObject.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                // All four corner pixels get the colour so the stretched 71×10 swatch shows a
                // visible block of it.
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxNormalObject.Image = bm;
            }
        }

        public string ColorAlarmObject
        {
            get { return ColorTranslator.ToHtml((_pictureBoxAlarmObject.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxAlarmObject.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxAlarmObject.Image = bm;
            }
        }

        public string ColorFireObject
        {
            get { return ColorTranslator.ToHtml((_pictureBoxFireObject.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxFireObject.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxFireObject.Image = bm;
            }
        }

        public string ColorObjectTrajectory
        {
            get { return ColorTranslator.ToHtml((_pictureBoxObjectTrajectory.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxObjectTrajectory.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxObjectTrajectory.Image = bm;
            }
        }
        public string ColorSmokeObject
        {
            get { return ColorTranslator.ToHtml((_pictureBoxSmokeObject.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxSmokeObject.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxSmokeObject.Image = bm;
            }
        }

        /// <summary>
        /// The reset handler ignores its arguments, so passing nulls here applies the same eight
        /// defaults without showing a dialog.
        /// </summary>
        internal void DefaultColors()
        {
            ResetColorButtonClick(null, null);
        }
        public string ColorThermalAlarmObject
        {
            get { return ColorTranslator.ToHtml((_pictureBoxThermalAlarm.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxThermalAlarm.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxThermalAlarm.Image = bm;
            }
        }

        public string ColorThermalObject
        {
            get { return ColorTranslator.ToHtml((_pictureBoxThermalObject.Image as Bitmap).GetPixel(0, 0)); }
            internal set {
                var bm = _pictureBoxThermalObject.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col); 
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                _pictureBoxThermalObject.Image = bm;
            }
        }
        public string ColorOutOfBounds
        {
            get { return ColorTranslator.ToHtml((PictureBoxOutOfBounds.Image as Bitmap).GetPixel(0, 0)); }
            internal set
            {
                var bm = PictureBoxOutOfBounds.Image as Bitmap;
                var col = ColorTranslator.FromHtml(value);
                bm.SetPixel(0, 0, col);
                bm.SetPixel(0, 1, col);
                bm.SetPixel(1, 1, col);
                bm.SetPixel(1, 0, col);
                PictureBoxOutOfBounds.Image = bm;
            }
        }

        public string ColorCounter
        {
            // Counter and attribute colours live in the FontDialog's Color, which the font buttons
            // show when ShowColor is on.
            get { return ColorTranslator.ToHtml(FontDialogCounter.Color); }
            internal set
            {
                FontDialogCounter.Color = ColorTranslator.FromHtml(value);
            }
        }
        public string ColorObjattr
        {
            get { return ColorTranslator.ToHtml(FontDialogObjectAttribute.Color); }
            internal set
            {
                FontDialogObjectAttribute.Color = ColorTranslator.FromHtml(value);
            }
        }

        public Font CounterFont
        {
            get { return FontDialogCounter.Font; }
            internal set
            {
                FontDialogCounter.Font = value;
            }
        }

        /// <summary>
        /// FontConverter turns the font into text such as a family name and size, and HtmlEncode
        /// escapes characters like &amp; and &lt; so the string can be stored; the setter undoes
        /// both steps in reverse order.
        /// </summary>
        public string FontCounter
        {
            get
            {
                FontConverter fontConverter = new FontConverter();
                return WebUtility.HtmlEncode(fontConverter.ConvertToString(FontDialogCounter.Font));
            }
            internal set
            {
                FontConverter fontConverter = new FontConverter();
                // A string that FontConverter cannot parse throws here, and nothing in this setter
                // catches it.
                FontDialogCounter.Font = (Font)fontConverter.ConvertFromString(WebUtility.HtmlDecode(value));
            }
        }
        public string FontObjattr
        {
            get
            {
                FontConverter fontConverter = new FontConverter();
                return WebUtility.HtmlEncode(fontConverter.ConvertToString(FontDialogObjectAttribute.Font));
            }
            internal set
            {
                FontConverter fontConverter = new FontConverter();
                FontDialogObjectAttribute.Font = (Font)fontConverter.ConvertFromString(WebUtility.HtmlDecode(value));
            }
        }


        public string ColorObjectProp
        {
            get { return ColorTranslator.ToHtml(FontDialogObjectProp.Color); }
            internal set
            {
                FontDialogObjectProp.Color = ColorTranslator.FromHtml(value);
            }
        }

        public string FontObjectProp
        {
            get
            {
                FontConverter fontConverter = new FontConverter();
                return WebUtility.HtmlEncode(fontConverter.ConvertToString(FontDialogObjectProp.Font));
            }
            internal set
            {
                FontConverter fontConverter = new FontConverter();
                FontDialogObjectProp.Font = (Font)fontConverter.ConvertFromString(WebUtility.HtmlDecode(value));
            }
        }

        /// <summary>
        /// These Default methods copy static defaults from BIT_OptionsDialogPlugin straight into
        /// the dialogs, without any conversion to strings.
        /// </summary>
        internal void DefaultCounterFont()
        {
            FontDialogCounter.Font = BIT_OptionsDialogPlugin.defaultCounterFont;
        }
        internal void DefaultObjattrFont()
        {
            FontDialogObjectAttribute.Font = BIT_OptionsDialogPlugin.defaultObjattrFont;
        }

        internal void DefaultCounterColors()
        {
            FontDialogCounter.Color = BIT_OptionsDialogPlugin.defaultCounterColor;
        }
        internal void DefaultObjattrColors()
        {
            FontDialogObjectAttribute.Color = BIT_OptionsDialogPlugin.defaultObjattrColor;
        }



        internal void DefaultObjectPropertiesFont()
        {
            FontDialogObjectProp.Font = BIT_OptionsDialogPlugin.defaultObjectPropertiesFont;
        }

        internal void DefaultObjectPropertiesColors()
        {
            FontDialogObjectProp.Color = BIT_OptionsDialogPlugin.defaultObjectPropertiesColor;
        }

        private void BIT_OptionsUserControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Color.AliceBlue acts as the signal to ask the user; any other target is applied directly
        /// with no dialog, so a default equal to Color.AliceBlue would open the picker instead of
        /// being set.
        /// </summary>
        private void ModifyAndStoreColor(object sender, Color targetColor)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            // AllowFullOpen false keeps the picker to its basic palette, with no custom-colour
            // section.
            colorDialog1.AllowFullOpen = false;
            colorDialog1.AnyColor = true;
            colorDialog1.SolidColorOnly = false;
            // Starts as OK so the direct path, which shows no dialog, still stores its colour.
            DialogResult result =  DialogResult.OK;
            if (targetColor == Color.AliceBlue)
            {
                result = colorDialog1.ShowDialog();
            }
            else
            {
                colorDialog1.Color = targetColor;
            }
            
            if (result == DialogResult.OK)
            {
                try
                {
                    // The swatch's Tag, set in the designer, picks the property; an unknown tag
                    // does nothing, and a sender that is not a PictureBox throws a
                    // NullReferenceException that the empty catch swallows.
                    switch ((sender as PictureBox).Tag as string)
                    {
                        case "NormalObject":
                            // The colour goes through ToHtml and back through FromHtml in the
                            // setter, so only its red, green and blue values reach the swatch.
                            ColorRegularObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "AlarmObject":
                            ColorAlarmObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "ThermalObject":
                            ColorThermalObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "ThermalAlarm":
                            ColorThermalAlarmObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "ObjectTrajectory":
                            ColorObjectTrajectory = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "FireObject":
                            ColorFireObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "SmokeObject":
                            ColorSmokeObject = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        case "OutOfBounds":
                            ColorOutOfBounds = ColorTranslator.ToHtml(colorDialog1.Color);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
           
        }
        private void ResetColorButtonClick(object sender, EventArgs e)
        {
            // One call per swatch, eight in all, each with a fixed target colour, so none of them
            // opens the picker.
            ModifyAndStoreColor(_pictureBoxAlarmObject, (BIT_OptionsDialogPlugin.defaultAlarmObjectColor));
            ModifyAndStoreColor(_pictureBoxFireObject, (BIT_OptionsDialogPlugin.defaultFireObjectColor));
            ModifyAndStoreColor(_pictureBoxNormalObject, (BIT_OptionsDialogPlugin.defaultNormalObjectColor));
            ModifyAndStoreColor(_pictureBoxObjectTrajectory, (BIT_OptionsDialogPlugin.defaultObjectTrajectoryColor));
            ModifyAndStoreColor(_pictureBoxSmokeObject, (BIT_OptionsDialogPlugin.defaultSmokeObjectColor));
            ModifyAndStoreColor(_pictureBoxThermalAlarm, (BIT_OptionsDialogPlugin.defaultThermalAlarmColor));
            ModifyAndStoreColor(_pictureBoxThermalObject, (BIT_OptionsDialogPlugin.defaultThermalObjectColor));
            ModifyAndStoreColor(PictureBoxOutOfBounds, (BIT_OptionsDialogPlugin.defaultOOBColor));
        }

        // Change the border style to a 3-D border when the mouse enters the image. 
        private void OnMouseEnter(object sender, System.EventArgs e)
        {
            // Any sender that is not a PictureBox is ignored, so this hover effect can only touch
            // swatches.
            PictureBox b = sender as PictureBox;
            if (b != null)
            {
                b.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        // Remove the border when the mouse leaves the image.
        private void OnMouseLeave(object sender, System.EventArgs e)
        {
            PictureBox b = sender as PictureBox;
            if (b != null)
            {
                b.BorderStyle = BorderStyle.None;
            }
        }

        // Let the user pick a new color for the clicked image.
        private void pictureBox_Click(object sender, System.EventArgs e)
        {
             // Passes the AliceBlue signal so ModifyAndStoreColor shows the colour picker for this
             // swatch.
             ModifyAndStoreColor(sender, Color.AliceBlue);
        }


        private void ButtonFont_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked; the Font and Color properties above read whatever
            // the dialog holds after it closes.
            FontDialogCounter.ShowColor = true;
            FontDialogCounter.ShowDialog(this);
        }

        private void ButtonFontAttributes_Click(object sender, EventArgs e)
        {
            FontDialogObjectAttribute.ShowColor = true;
            FontDialogObjectAttribute.ShowDialog(this);

        }
        private void _btnObjectFont_Click(object sender, EventArgs e)
        {
            // Works like the other font buttons, for the object-properties font and colour read by
            // FontObjectProp and ColorObjectProp.
            FontDialogObjectProp.ShowColor = true;
            FontDialogObjectProp.ShowDialog(this);
        }

        private void checkBoxEnablePlugin_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void ComboBoxBBorShapesLiveMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combobox = (sender as ComboBox);
            // -1 means the selection was cleared, so it is skipped; other indices are written back
            // to this same combo box.
            if (combobox.SelectedIndex != -1)
                ComboBoxBBorShapesLiveMode.SelectedIndex = combobox.SelectedIndex;
        }

        private void ComboBoxBBorShapesPlaybackMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combobox = (sender as ComboBox);
            // Handles the playback combo box the same way, skipping -1.
            if( combobox.SelectedIndex != -1)
                ComboBoxBBorShapesPlaybackMode.SelectedIndex = combobox.SelectedIndex; 
        }
    }
}
