namespace FenmeFen.Client
{
    partial class BIT_OptionsUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._generalBox = new System.Windows.Forms.GroupBox();
            this.CheckBoxKeepAlive = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableDisableMilestoneBB = new System.Windows.Forms.CheckBox();
            this.checkBoxEnablePlugin = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableDisableProperties = new System.Windows.Forms.CheckBox();
            this.CheckBoxEnableDisableObjectClassification = new System.Windows.Forms.CheckBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this._groupBoxColors = new System.Windows.Forms.GroupBox();
            this.PictureBoxOutOfBounds = new System.Windows.Forms.PictureBox();
            this.LabelOutofBoundsMarker = new System.Windows.Forms.Label();
            this._pictureBoxObjectTrajectory = new System.Windows.Forms.PictureBox();
            this.LabelObjectTrajectory = new System.Windows.Forms.Label();
            this._pictureBoxSmokeObject = new System.Windows.Forms.PictureBox();
            this.LabelSmokeObject = new System.Windows.Forms.Label();
            this._pictureBoxFireObject = new System.Windows.Forms.PictureBox();
            this.LabelFireObject = new System.Windows.Forms.Label();
            this.ButtonResetColors = new System.Windows.Forms.Button();
            this._pictureBoxThermalAlarm = new System.Windows.Forms.PictureBox();
            this.LabelThermalAlarmObject = new System.Windows.Forms.Label();
            this._pictureBoxThermalObject = new System.Windows.Forms.PictureBox();
            this.LabelThermalObject = new System.Windows.Forms.Label();
            this._pictureBoxAlarmObject = new System.Windows.Forms.PictureBox();
            this.LabelAlarmObject = new System.Windows.Forms.Label();
            this._pictureBoxNormalObject = new System.Windows.Forms.PictureBox();
            this.LabelNormalObject = new System.Windows.Forms.Label();
            this.ComboBoxBBorShapesPlaybackMode = new System.Windows.Forms.ComboBox();
            this.ComboBoxBBorShapesLiveMode = new System.Windows.Forms.ComboBox();
            this.GroupBoxChangeCounterFont = new System.Windows.Forms.GroupBox();
            this.ButtonFontAttributes = new System.Windows.Forms.Button();
            this.LabelFontAttributes = new System.Windows.Forms.Label();
            this.LabelFontCounter = new System.Windows.Forms.Label();
            this.CheckBoxCounter = new System.Windows.Forms.CheckBox();
            this.ButtonFont = new System.Windows.Forms.Button();
            this.FontDialogCounter = new System.Windows.Forms.FontDialog();
            this.FontDialogObjectProp = new System.Windows.Forms.FontDialog();
            this.FontDialogObjectAttribute = new System.Windows.Forms.FontDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.GroupBoxObjectSettings = new System.Windows.Forms.GroupBox();
            this.LabelPlaybackMode = new System.Windows.Forms.Label();
            this.LabelLiveMode = new System.Windows.Forms.Label();
            this.CheckBoxObjectTrajectory = new System.Windows.Forms.CheckBox();
            this.LabelPercentage = new System.Windows.Forms.Label();
            this.NumericUpDownMaxCount = new System.Windows.Forms.NumericUpDown();
            this.NumericUpDownPercentage = new System.Windows.Forms.NumericUpDown();
            this.LabelRenderingThreshold = new System.Windows.Forms.Label();
            this.LabelMaxRenderedObject = new System.Windows.Forms.Label();
            this._generalBox.SuspendLayout();
            this._groupBoxColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxOutOfBounds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxObjectTrajectory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSmokeObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxFireObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxThermalAlarm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxThermalObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxAlarmObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxNormalObject)).BeginInit();
            this.GroupBoxChangeCounterFont.SuspendLayout();
            this.GroupBoxObjectSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMaxCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownPercentage)).BeginInit();
            this.SuspendLayout();
            // 
            // _generalBox
            // 
            this._generalBox.Controls.Add(this.CheckBoxKeepAlive);
            this._generalBox.Controls.Add(this.CheckBoxEnableDisableMilestoneBB);
            this._generalBox.Controls.Add(this.checkBoxEnablePlugin);
            this._generalBox.Location = new System.Drawing.Point(14, 12);
            this._generalBox.Name = "_generalBox";
            this._generalBox.Size = new System.Drawing.Size(488, 65);
            this._generalBox.TabIndex = 0;
            this._generalBox.TabStop = false;
            this._generalBox.Text = "General";
            // 
            // CheckBoxKeepAlive
            // 
            this.CheckBoxKeepAlive.AutoSize = true;
            this.CheckBoxKeepAlive.Checked = true;
            this.CheckBoxKeepAlive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckBoxKeepAlive.Location = new System.Drawing.Point(267, 30);
            this.CheckBoxKeepAlive.Name = "CheckBoxKeepAlive";
            this.CheckBoxKeepAlive.Size = new System.Drawing.Size(116, 17);
            this.CheckBoxKeepAlive.TabIndex = 2;
            this.CheckBoxKeepAlive.Text = "Optimze PTZ delay";
            this.CheckBoxKeepAlive.UseVisualStyleBackColor = true;
            this.CheckBoxKeepAlive.Visible = false;
            // 
            // CheckBoxEnableDisableMilestoneBB
            // 
            this.CheckBoxEnableDisableMilestoneBB.AutoSize = true;
            this.CheckBoxEnableDisableMilestoneBB.Location = new System.Drawing.Point(267, 30);
            this.CheckBoxEnableDisableMilestoneBB.Name = "CheckBoxEnableDisableMilestoneBB";
            this.CheckBoxEnableDisableMilestoneBB.Size = new System.Drawing.Size(137, 17);
            this.CheckBoxEnableDisableMilestoneBB.TabIndex = 1;
            this.CheckBoxEnableDisableMilestoneBB.Text = "Enable Native Overlays";
            this.CheckBoxEnableDisableMilestoneBB.UseVisualStyleBackColor = true;
            this.CheckBoxEnableDisableMilestoneBB.Visible = false;
            // 
            // checkBoxEnablePlugin
            // 
            this.checkBoxEnablePlugin.AutoSize = true;
            this.checkBoxEnablePlugin.Checked = true;
            this.checkBoxEnablePlugin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnablePlugin.Location = new System.Drawing.Point(6, 30);
            this.checkBoxEnablePlugin.Name = "checkBoxEnablePlugin";
            this.checkBoxEnablePlugin.Size = new System.Drawing.Size(162, 17);
            this.checkBoxEnablePlugin.TabIndex = 0;
            this.checkBoxEnablePlugin.Text = Translation.Strings.CheckBoxEnablePlugin;
            this.checkBoxEnablePlugin.UseVisualStyleBackColor = true;
            this.checkBoxEnablePlugin.CheckedChanged += new System.EventHandler(this.checkBoxEnablePlugin_CheckedChanged);
            // 
            // CheckBoxEnableDisableProperties
            // 
            this.CheckBoxEnableDisableProperties.Location = new System.Drawing.Point(0, 0);
            this.CheckBoxEnableDisableProperties.Name = "CheckBoxEnableDisableProperties";
            this.CheckBoxEnableDisableProperties.Size = new System.Drawing.Size(104, 24);
            this.CheckBoxEnableDisableProperties.TabIndex = 0;
            // 
            // CheckBoxEnableDisableObjectClassification
            // 
            this.CheckBoxEnableDisableObjectClassification.Location = new System.Drawing.Point(0, 0);
            this.CheckBoxEnableDisableObjectClassification.Name = "CheckBoxEnableDisableObjectClassification";
            this.CheckBoxEnableDisableObjectClassification.Size = new System.Drawing.Size(104, 24);
            this.CheckBoxEnableDisableObjectClassification.TabIndex = 0;
            // 
            // _groupBoxColors
            // 
            this._groupBoxColors.Controls.Add(this.PictureBoxOutOfBounds);
            this._groupBoxColors.Controls.Add(this.LabelOutofBoundsMarker);
            this._groupBoxColors.Controls.Add(this._pictureBoxObjectTrajectory);
            this._groupBoxColors.Controls.Add(this.LabelObjectTrajectory);
            this._groupBoxColors.Controls.Add(this._pictureBoxSmokeObject);
            this._groupBoxColors.Controls.Add(this.LabelSmokeObject);
            this._groupBoxColors.Controls.Add(this._pictureBoxFireObject);
            this._groupBoxColors.Controls.Add(this.LabelFireObject);
            this._groupBoxColors.Controls.Add(this.ButtonResetColors);
            this._groupBoxColors.Controls.Add(this._pictureBoxThermalAlarm);
            this._groupBoxColors.Controls.Add(this.LabelThermalAlarmObject);
            this._groupBoxColors.Controls.Add(this._pictureBoxThermalObject);
            this._groupBoxColors.Controls.Add(this.LabelThermalObject);
            this._groupBoxColors.Controls.Add(this._pictureBoxAlarmObject);
            this._groupBoxColors.Controls.Add(this.LabelAlarmObject);
            this._groupBoxColors.Controls.Add(this._pictureBoxNormalObject);
            this._groupBoxColors.Controls.Add(this.LabelNormalObject);
            this._groupBoxColors.Location = new System.Drawing.Point(14, 83);
            this._groupBoxColors.Name = "_groupBoxColors";
            this._groupBoxColors.Size = new System.Drawing.Size(497, 307);
            this._groupBoxColors.TabIndex = 1;
            this._groupBoxColors.TabStop = false;
            this._groupBoxColors.Text = "Colors";
            // 
            // PictureBoxOutOfBounds
            // 
            this.PictureBoxOutOfBounds.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this.PictureBoxOutOfBounds.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this.PictureBoxOutOfBounds.Location = new System.Drawing.Point(143, 277);
            this.PictureBoxOutOfBounds.Name = "PictureBoxOutOfBounds";
            this.PictureBoxOutOfBounds.Size = new System.Drawing.Size(71, 10);
            this.PictureBoxOutOfBounds.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PictureBoxOutOfBounds.TabIndex = 20;
            this.PictureBoxOutOfBounds.TabStop = false;
            this.PictureBoxOutOfBounds.Tag = "OutOfBounds";
            // 
            // LabelOutofBoundsMarker
            // 
            this.LabelOutofBoundsMarker.AutoSize = true;
            this.LabelOutofBoundsMarker.Location = new System.Drawing.Point(23, 274);
            this.LabelOutofBoundsMarker.Name = "LabelOutofBoundsMarker";
            this.LabelOutofBoundsMarker.Size = new System.Drawing.Size(108, 13);
            this.LabelOutofBoundsMarker.TabIndex = 19;
            this.LabelOutofBoundsMarker.Text = "Out Of Bound Marker";
            // 
            // _pictureBoxObjectTrajectory
            // 
            this._pictureBoxObjectTrajectory.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxObjectTrajectory.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxObjectTrajectory.Location = new System.Drawing.Point(143, 221);
            this._pictureBoxObjectTrajectory.Name = "_pictureBoxObjectTrajectory";
            this._pictureBoxObjectTrajectory.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxObjectTrajectory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxObjectTrajectory.TabIndex = 18;
            this._pictureBoxObjectTrajectory.TabStop = false;
            this._pictureBoxObjectTrajectory.Tag = "ObjectTrajectory";
            this._pictureBoxObjectTrajectory.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxObjectTrajectory.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxObjectTrajectory.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelObjectTrajectory
            // 
            this.LabelObjectTrajectory.AutoSize = true;
            this.LabelObjectTrajectory.Location = new System.Drawing.Point(23, 218);
            this.LabelObjectTrajectory.Name = "LabelObjectTrajectory";
            this.LabelObjectTrajectory.Size = new System.Drawing.Size(88, 13);
            this.LabelObjectTrajectory.TabIndex = 17;
            this.LabelObjectTrajectory.Text = "Object Trajectory";
            // 
            // _pictureBoxSmokeObject
            // 
            this._pictureBoxSmokeObject.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxSmokeObject.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxSmokeObject.Location = new System.Drawing.Point(368, 72);
            this._pictureBoxSmokeObject.Name = "_pictureBoxSmokeObject";
            this._pictureBoxSmokeObject.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxSmokeObject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxSmokeObject.TabIndex = 16;
            this._pictureBoxSmokeObject.TabStop = false;
            this._pictureBoxSmokeObject.Tag = "SmokeObject";
            this._pictureBoxSmokeObject.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxSmokeObject.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxSmokeObject.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelSmokeObject
            // 
            this.LabelSmokeObject.AutoSize = true;
            this.LabelSmokeObject.Location = new System.Drawing.Point(264, 69);
            this.LabelSmokeObject.Name = "LabelSmokeObject";
            this.LabelSmokeObject.Size = new System.Drawing.Size(74, 13);
            this.LabelSmokeObject.TabIndex = 15;
            this.LabelSmokeObject.Text = "Smoke Object";
            // 
            // _pictureBoxFireObject
            // 
            this._pictureBoxFireObject.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxFireObject.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxFireObject.Location = new System.Drawing.Point(368, 28);
            this._pictureBoxFireObject.Name = "_pictureBoxFireObject";
            this._pictureBoxFireObject.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxFireObject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxFireObject.TabIndex = 14;
            this._pictureBoxFireObject.TabStop = false;
            this._pictureBoxFireObject.Tag = "FireObject";
            this._pictureBoxFireObject.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxFireObject.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxFireObject.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelFireObject
            // 
            this.LabelFireObject.AutoSize = true;
            this.LabelFireObject.Location = new System.Drawing.Point(264, 25);
            this.LabelFireObject.Name = "LabelFireObject";
            this.LabelFireObject.Size = new System.Drawing.Size(58, 13);
            this.LabelFireObject.TabIndex = 13;
            this.LabelFireObject.Text = "Fire Object";
            // 
            // ButtonResetColors
            // 
            this.ButtonResetColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonResetColors.Location = new System.Drawing.Point(395, 274);
            this.ButtonResetColors.Name = "ButtonResetColors";
            this.ButtonResetColors.Size = new System.Drawing.Size(84, 23);
            this.ButtonResetColors.TabIndex = 12;
            this.ButtonResetColors.Text = Translation.Strings.GroupBoxColorsResetColors;
            this.ButtonResetColors.UseVisualStyleBackColor = true;
            this.ButtonResetColors.Click += new System.EventHandler(this.ResetColorButtonClick);
            // 
            // _pictureBoxThermalAlarm
            // 
            this._pictureBoxThermalAlarm.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxThermalAlarm.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxThermalAlarm.Location = new System.Drawing.Point(143, 168);
            this._pictureBoxThermalAlarm.Name = "_pictureBoxThermalAlarm";
            this._pictureBoxThermalAlarm.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxThermalAlarm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxThermalAlarm.TabIndex = 11;
            this._pictureBoxThermalAlarm.TabStop = false;
            this._pictureBoxThermalAlarm.Tag = "ThermalAlarm";
            this._pictureBoxThermalAlarm.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxThermalAlarm.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxThermalAlarm.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelThermalAlarmObject
            // 
            this.LabelThermalAlarmObject.AutoSize = true;
            this.LabelThermalAlarmObject.Location = new System.Drawing.Point(23, 166);
            this.LabelThermalAlarmObject.Name = "LabelThermalAlarmObject";
            this.LabelThermalAlarmObject.Size = new System.Drawing.Size(108, 13);
            this.LabelThermalAlarmObject.TabIndex = 9;
            this.LabelThermalAlarmObject.Text = "Thermal Alarm Object";
            // 
            // _pictureBoxThermalObject
            // 
            this._pictureBoxThermalObject.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxThermalObject.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxThermalObject.Location = new System.Drawing.Point(143, 119);
            this._pictureBoxThermalObject.Name = "_pictureBoxThermalObject";
            this._pictureBoxThermalObject.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxThermalObject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxThermalObject.TabIndex = 8;
            this._pictureBoxThermalObject.TabStop = false;
            this._pictureBoxThermalObject.Tag = "ThermalObject";
            this._pictureBoxThermalObject.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxThermalObject.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxThermalObject.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelThermalObject
            // 
            this.LabelThermalObject.AutoSize = true;
            this.LabelThermalObject.Location = new System.Drawing.Point(23, 117);
            this.LabelThermalObject.Name = "LabelThermalObject";
            this.LabelThermalObject.Size = new System.Drawing.Size(79, 13);
            this.LabelThermalObject.TabIndex = 6;
            this.LabelThermalObject.Text = "Thermal Object";
            // 
            // _pictureBoxAlarmObject
            // 
            this._pictureBoxAlarmObject.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxAlarmObject.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxAlarmObject.Location = new System.Drawing.Point(143, 72);
            this._pictureBoxAlarmObject.Name = "_pictureBoxAlarmObject";
            this._pictureBoxAlarmObject.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxAlarmObject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxAlarmObject.TabIndex = 5;
            this._pictureBoxAlarmObject.TabStop = false;
            this._pictureBoxAlarmObject.Tag = "AlarmObject";
            this._pictureBoxAlarmObject.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxAlarmObject.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxAlarmObject.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelAlarmObject
            // 
            this.LabelAlarmObject.AutoSize = true;
            this.LabelAlarmObject.Location = new System.Drawing.Point(23, 69);
            this.LabelAlarmObject.Name = "LabelAlarmObject";
            this.LabelAlarmObject.Size = new System.Drawing.Size(67, 13);
            this.LabelAlarmObject.TabIndex = 3;
            this.LabelAlarmObject.Text = "Alarm Object";
            // 
            // _pictureBoxNormalObject
            // 
            this._pictureBoxNormalObject.Image = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxNormalObject.InitialImage = global::FenmeFen.Properties.Resources.ColorSelection;
            this._pictureBoxNormalObject.Location = new System.Drawing.Point(143, 28);
            this._pictureBoxNormalObject.Name = "_pictureBoxNormalObject";
            this._pictureBoxNormalObject.Size = new System.Drawing.Size(71, 10);
            this._pictureBoxNormalObject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBoxNormalObject.TabIndex = 2;
            this._pictureBoxNormalObject.TabStop = false;
            this._pictureBoxNormalObject.Tag = "NormalObject";
            this._pictureBoxNormalObject.Click += new System.EventHandler(this.pictureBox_Click);
            this._pictureBoxNormalObject.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this._pictureBoxNormalObject.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // LabelNormalObject
            // 
            this.LabelNormalObject.AutoSize = true;
            this.LabelNormalObject.Location = new System.Drawing.Point(23, 25);
            this.LabelNormalObject.Name = "LabelNormalObject";
            this.LabelNormalObject.Size = new System.Drawing.Size(74, 13);
            this.LabelNormalObject.TabIndex = 0;
            this.LabelNormalObject.Text = "Normal Object";
            // 
            // ComboBoxBBorShapesPlaybackMode
            // 
            this.ComboBoxBBorShapesPlaybackMode.DropDownWidth = 105;
            this.ComboBoxBBorShapesPlaybackMode.FormattingEnabled = true;
            this.ComboBoxBBorShapesPlaybackMode.Items.AddRange(new object[] {
            Translation.Strings.ComboBoxBBorShapesPlaybackModeDisable,
            Translation.Strings.ComboBoxBBorShapesPlaybackModeBoundingBoxes,
            Translation.Strings.ComboBoxBBorShapesPlaybackModeShapes});
            this.ComboBoxBBorShapesPlaybackMode.Location = new System.Drawing.Point(368, 19);
            this.ComboBoxBBorShapesPlaybackMode.Name = "ComboBoxBBorShapesPlaybackMode";
            this.ComboBoxBBorShapesPlaybackMode.Size = new System.Drawing.Size(105, 21);
            this.ComboBoxBBorShapesPlaybackMode.TabIndex = 22;
            this.ComboBoxBBorShapesPlaybackMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxBBorShapesPlaybackMode_SelectedIndexChanged);
            // 
            // ComboBoxBBorShapesLiveMode
            // 
            this.ComboBoxBBorShapesLiveMode.FormattingEnabled = true;
            this.ComboBoxBBorShapesLiveMode.Items.AddRange(new object[] {
            Translation.Strings.ComboBoxBBorShapesLiveModeDisable,
            Translation.Strings.ComboBoxBBorShapesLiveModeBoundingBoxes,
            Translation.Strings.ComboBoxBBorShapesLiveModeShapes});
            this.ComboBoxBBorShapesLiveMode.Location = new System.Drawing.Point(79, 22);
            this.ComboBoxBBorShapesLiveMode.Name = "ComboBoxBBorShapesLiveMode";
            this.ComboBoxBBorShapesLiveMode.Size = new System.Drawing.Size(105, 21);
            this.ComboBoxBBorShapesLiveMode.TabIndex = 21;
            this.ComboBoxBBorShapesLiveMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxBBorShapesLiveMode_SelectedIndexChanged);
            // 
            // GroupBoxChangeCounterFont
            // 
            this.GroupBoxChangeCounterFont.Controls.Add(this.ButtonFontAttributes);
            this.GroupBoxChangeCounterFont.Controls.Add(this.LabelFontAttributes);
            this.GroupBoxChangeCounterFont.Controls.Add(this.LabelFontCounter);
            this.GroupBoxChangeCounterFont.Controls.Add(this.CheckBoxCounter);
            this.GroupBoxChangeCounterFont.Controls.Add(this.ButtonFont);
            this.GroupBoxChangeCounterFont.Location = new System.Drawing.Point(14, 406);
            this.GroupBoxChangeCounterFont.Name = "GroupBoxChangeCounterFont";
            this.GroupBoxChangeCounterFont.Size = new System.Drawing.Size(497, 66);
            this.GroupBoxChangeCounterFont.TabIndex = 2;
            this.GroupBoxChangeCounterFont.TabStop = false;
            this.GroupBoxChangeCounterFont.Text = Translation.Strings.GroupBoxChangeCounterAttributeFont;
            // 
            // ButtonFontAttributes
            // 
            this.ButtonFontAttributes.Location = new System.Drawing.Point(368, 13);
            this.ButtonFontAttributes.Name = "ButtonFontAttributes";
            this.ButtonFontAttributes.Size = new System.Drawing.Size(71, 19);
            this.ButtonFontAttributes.TabIndex = 10;
            this.ButtonFontAttributes.Text = "...";
            this.ButtonFontAttributes.UseVisualStyleBackColor = true;
            this.ButtonFontAttributes.Click += new System.EventHandler(this.ButtonFontAttributes_Click);
            // 
            // LabelFontAttributes
            // 
            this.LabelFontAttributes.AutoSize = true;
            this.LabelFontAttributes.Location = new System.Drawing.Point(253, 19);
            this.LabelFontAttributes.Name = "LabelFontAttributes";
            this.LabelFontAttributes.Size = new System.Drawing.Size(75, 13);
            this.LabelFontAttributes.TabIndex = 9;
            this.LabelFontAttributes.Text = Translation.Strings.LabelFontAttributes;
            // 
            // LabelFontCounter
            // 
            this.LabelFontCounter.AutoSize = true;
            this.LabelFontCounter.Location = new System.Drawing.Point(253, 44);
            this.LabelFontCounter.Name = "LabelFontCounter";
            this.LabelFontCounter.Size = new System.Drawing.Size(68, 13);
            this.LabelFontCounter.TabIndex = 8;
            this.LabelFontCounter.Text = Translation.Strings.LabelFontCounter;
            // 
            // CheckBoxCounter
            // 
            this.CheckBoxCounter.AutoSize = true;
            this.CheckBoxCounter.Checked = true;
            this.CheckBoxCounter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckBoxCounter.Location = new System.Drawing.Point(6, 34);
            this.CheckBoxCounter.Name = "CheckBoxCounter";
            this.CheckBoxCounter.Size = new System.Drawing.Size(99, 17);
            this.CheckBoxCounter.TabIndex = 7;
            this.CheckBoxCounter.Text = Translation.Strings.CheckBoxCounterEnable;
            this.CheckBoxCounter.UseVisualStyleBackColor = true;
            // 
            // ButtonFont
            // 
            this.ButtonFont.Location = new System.Drawing.Point(368, 38);
            this.ButtonFont.Name = "ButtonFont";
            this.ButtonFont.Size = new System.Drawing.Size(71, 19);
            this.ButtonFont.TabIndex = 1;
            this.ButtonFont.Text = "...";
            this.ButtonFont.UseVisualStyleBackColor = true;
            this.ButtonFont.Click += new System.EventHandler(this.ButtonFont_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // GroupBoxObjectSettings
            // 
            this.GroupBoxObjectSettings.Controls.Add(this.ComboBoxBBorShapesPlaybackMode);
            this.GroupBoxObjectSettings.Controls.Add(this.LabelPlaybackMode);
            this.GroupBoxObjectSettings.Controls.Add(this.LabelLiveMode);
            this.GroupBoxObjectSettings.Controls.Add(this.ComboBoxBBorShapesLiveMode);
            this.GroupBoxObjectSettings.Controls.Add(this.CheckBoxObjectTrajectory);
            this.GroupBoxObjectSettings.Controls.Add(this.LabelPercentage);
            this.GroupBoxObjectSettings.Controls.Add(this.NumericUpDownMaxCount);
            this.GroupBoxObjectSettings.Controls.Add(this.NumericUpDownPercentage);
            this.GroupBoxObjectSettings.Controls.Add(this.LabelRenderingThreshold);
            this.GroupBoxObjectSettings.Controls.Add(this.LabelMaxRenderedObject);
            this.GroupBoxObjectSettings.Location = new System.Drawing.Point(14, 489);
            this.GroupBoxObjectSettings.Name = "GroupBoxObjectSettings";
            this.GroupBoxObjectSettings.Size = new System.Drawing.Size(497, 120);
            this.GroupBoxObjectSettings.TabIndex = 4;
            this.GroupBoxObjectSettings.TabStop = false;
            this.GroupBoxObjectSettings.Text = Translation.Strings.GroupBoxObjectClassSettings;
            // 
            // LabelPlaybackMode
            // 
            this.LabelPlaybackMode.Location = new System.Drawing.Point(253, 22);
            this.LabelPlaybackMode.Name = "LabelPlaybackMode";
            this.LabelPlaybackMode.Size = new System.Drawing.Size(107, 18);
            this.LabelPlaybackMode.TabIndex = 22;
            this.LabelPlaybackMode.Text = Translation.Strings.LabelPlaybackMode;
            // 
            // LabelLiveMode
            // 
            this.LabelLiveMode.Location = new System.Drawing.Point(3, 25);
            this.LabelLiveMode.Name = "LabelLiveMode";
            this.LabelLiveMode.Size = new System.Drawing.Size(70, 18);
            this.LabelLiveMode.TabIndex = 7;
            this.LabelLiveMode.Text = Translation.Strings.LabelLiveMode;
            // 
            // CheckBoxObjectTrajectory
            // 
            this.CheckBoxObjectTrajectory.AutoSize = true;
            this.CheckBoxObjectTrajectory.Checked = true;
            this.CheckBoxObjectTrajectory.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckBoxObjectTrajectory.Location = new System.Drawing.Point(6, 97);
            this.CheckBoxObjectTrajectory.Name = "CheckBoxObjectTrajectory";
            this.CheckBoxObjectTrajectory.Size = new System.Drawing.Size(143, 17);
            this.CheckBoxObjectTrajectory.TabIndex = 6;
            this.CheckBoxObjectTrajectory.Text = Translation.Strings.CheckBoxEnableObjectTrajectory;
            this.CheckBoxObjectTrajectory.UseVisualStyleBackColor = true;
            // 
            // LabelPercentage
            // 
            this.LabelPercentage.Location = new System.Drawing.Point(423, 62);
            this.LabelPercentage.Name = "LabelPercentage";
            this.LabelPercentage.Size = new System.Drawing.Size(12, 20);
            this.LabelPercentage.TabIndex = 5;
            this.LabelPercentage.Text = "%";
            // 
            // NumericUpDownMaxCount
            // 
            this.NumericUpDownMaxCount.Location = new System.Drawing.Point(184, 59);
            this.NumericUpDownMaxCount.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumericUpDownMaxCount.Name = "NumericUpDownMaxCount";
            this.NumericUpDownMaxCount.Size = new System.Drawing.Size(53, 20);
            this.NumericUpDownMaxCount.TabIndex = 4;
            this.NumericUpDownMaxCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // NumericUpDownPercentage
            // 
            this.NumericUpDownPercentage.Location = new System.Drawing.Point(368, 59);
            this.NumericUpDownPercentage.Name = "NumericUpDownPercentage";
            this.NumericUpDownPercentage.Size = new System.Drawing.Size(53, 20);
            this.NumericUpDownPercentage.TabIndex = 3;
            this.NumericUpDownPercentage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericUpDownPercentage.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.NumericUpDownPercentage.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // LabelRenderingThreshold
            // 
            this.LabelRenderingThreshold.Location = new System.Drawing.Point(253, 61);
            this.LabelRenderingThreshold.Name = "LabelRenderingThreshold";
            this.LabelRenderingThreshold.Size = new System.Drawing.Size(118, 23);
            this.LabelRenderingThreshold.TabIndex = 2;
            this.LabelRenderingThreshold.Text = Translation.Strings.LabelRenderingThreshold;
            // 
            // LabelMaxRenderedObject
            // 
            this.LabelMaxRenderedObject.Location = new System.Drawing.Point(3, 61);
            this.LabelMaxRenderedObject.Name = "LabelMaxRenderedObject";
            this.LabelMaxRenderedObject.Size = new System.Drawing.Size(160, 23);
            this.LabelMaxRenderedObject.TabIndex = 0;
            this.LabelMaxRenderedObject.Text = Translation.Strings.LabelMaxRenderedObject;
            // 
            // BIT_OptionsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.GroupBoxObjectSettings);
            this.Controls.Add(this.GroupBoxChangeCounterFont);
            this.Controls.Add(this._groupBoxColors);
            this.Controls.Add(this._generalBox);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "BIT_OptionsUserControl";
            this.Size = new System.Drawing.Size(527, 625);
            this.Load += new System.EventHandler(this.BIT_OptionsUserControl_Load);
            this._generalBox.ResumeLayout(false);
            this._generalBox.PerformLayout();
            this._groupBoxColors.ResumeLayout(false);
            this._groupBoxColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxOutOfBounds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxObjectTrajectory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSmokeObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxFireObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxThermalAlarm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxThermalObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxAlarmObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxNormalObject)).EndInit();
            this.GroupBoxChangeCounterFont.ResumeLayout(false);
            this.GroupBoxChangeCounterFont.PerformLayout();
            this.GroupBoxObjectSettings.ResumeLayout(false);
            this.GroupBoxObjectSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMaxCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownPercentage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox _generalBox;
        private System.Windows.Forms.CheckBox checkBoxEnablePlugin;

        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.GroupBox _groupBoxColors;
        private System.Windows.Forms.Label LabelNormalObject;
        private System.Windows.Forms.PictureBox _pictureBoxNormalObject;
        private System.Windows.Forms.Button ButtonResetColors;
        private System.Windows.Forms.PictureBox _pictureBoxThermalAlarm;
        private System.Windows.Forms.Label LabelThermalAlarmObject;
        private System.Windows.Forms.PictureBox _pictureBoxThermalObject;
        private System.Windows.Forms.Label LabelThermalObject;
        private System.Windows.Forms.PictureBox _pictureBoxAlarmObject;
        private System.Windows.Forms.Label LabelAlarmObject;
        private System.Windows.Forms.PictureBox _pictureBoxObjectTrajectory;
        private System.Windows.Forms.Label LabelObjectTrajectory;
        private System.Windows.Forms.PictureBox _pictureBoxSmokeObject;
        private System.Windows.Forms.Label LabelSmokeObject;
        private System.Windows.Forms.PictureBox _pictureBoxFireObject;
        private System.Windows.Forms.Label LabelFireObject;
        private System.Windows.Forms.PictureBox PictureBoxOutOfBounds;
        private System.Windows.Forms.Label LabelOutofBoundsMarker;
        private System.Windows.Forms.GroupBox GroupBoxChangeCounterFont;
        private System.Windows.Forms.Button ButtonFont;
        private System.Windows.Forms.FontDialog FontDialogCounter;
        private System.Windows.Forms.FontDialog FontDialogObjectAttribute;
        private System.Windows.Forms.CheckBox CheckBoxEnableDisableObjectClassification;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.CheckBox CheckBoxEnableDisableProperties;
        private System.Windows.Forms.FontDialog FontDialogObjectProp;
        private System.Windows.Forms.CheckBox CheckBoxEnableDisableMilestoneBB;
        private System.Windows.Forms.CheckBox CheckBoxKeepAlive;
      
        private System.Windows.Forms.GroupBox GroupBoxObjectSettings;
        private System.Windows.Forms.Label LabelRenderingThreshold;
        private System.Windows.Forms.Label LabelMaxRenderedObject;
        private System.Windows.Forms.Label LabelPercentage;
        private System.Windows.Forms.NumericUpDown NumericUpDownMaxCount;
        private System.Windows.Forms.NumericUpDown NumericUpDownPercentage;
        private System.Windows.Forms.CheckBox CheckBoxObjectTrajectory;
        private System.Windows.Forms.CheckBox CheckBoxCounter;
        private System.Windows.Forms.Label LabelFontCounter;
        private System.Windows.Forms.ComboBox ComboBoxBBorShapesPlaybackMode;
        private System.Windows.Forms.ComboBox ComboBoxBBorShapesLiveMode;
        private System.Windows.Forms.Label LabelLiveMode;
        private System.Windows.Forms.Label LabelPlaybackMode;
        private System.Windows.Forms.Label LabelFontAttributes;
        private System.Windows.Forms.Button ButtonFontAttributes;
    }
}
