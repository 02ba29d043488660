/*
 * Holds the snapshot path, the image format choice and the warnings flag for the options dialog.
 * BDewarping_OptionsDialogPlugin builds a new instance in GenerateUserControl, seeds the three
 * properties from its static values, and copies them back in SaveChanges. Nothing is stored here
 * beyond the controls' own state.
 */
using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace WelriZa.Client
{
    /// <summary>
    /// Options page. The properties read and write the controls directly, with no validation.
    /// </summary>
    public class BDewarping_OptionsUserControl : OptionsDialogUserControl
    {
        private System.ComponentModel.IContainer components;

        public BDewarping_OptionsUserControl()
        {
            // InitializeComponent must run first, because the tooltip lines below use _textBoxSnap
            // and _checkBoxWarnings, which stay null until it assigns them.
            InitializeComponent();

            var snapPathToolTip = new ToolTip();
            snapPathToolTip.SetToolTip(_textBoxSnap, "Path the the snapshots. The directory is created in case it does not exist.");
            var warningsToolTip = new ToolTip();
            warningsToolTip.SetToolTip(_checkBoxWarnings, "Disables warnings that are related to the Welriza plug-in.");
        }

        public string SnapshotPath
        {
            get
            {
                // The text is returned exactly as typed, including empty. An empty path becomes
                // the desktop only on the next load.
                return _textBoxSnap.Text;
            }
            set
            {
                // This overwrites the designer's default text of C:\Snapshots with whatever path
                // the plugin stored.
                _textBoxSnap.Text = value;
            }
        }

        /// <summary>
        /// The getter reads only the PNG button, and the setter sets both buttons so that exactly
        /// one is checked. The designer leaves both unchecked, so this returns false until it is
        /// set.
        /// </summary>
        public bool UsePNG
        {
            get
            {
                return _rbPng.Checked;
            }
            set
            {
                // Setting _rbPng.Checked to false alone would leave neither button checked, so the
                // next line checks JPG in that case.
                _rbPng.Checked = value;
                _rbJpg.Checked = !value;
            }
        }

        public bool DisableWarnings
        {
            get
            {
                // SaveChanges copies this into the static DisableWarnings, which DumpProperties
                // saves as "True" or "False".
                return _checkBoxWarnings.Checked;
            }
            set
            {
                _checkBoxWarnings.Checked = value;
            }
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this._textBoxSnap = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._rbPng = new System.Windows.Forms.RadioButton();
            this._rbJpg = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this._checkBoxWarnings = new System.Windows.Forms.CheckBox();
            this._groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.groupBox2.SuspendLayout();
            this._groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Path";
            // 
            // _textBoxSnap
            // 
            this._textBoxSnap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxSnap.Location = new System.Drawing.Point(62, 19);
            this._textBoxSnap.Name = "_textBoxSnap";
            this._textBoxSnap.Size = new System.Drawing.Size(543, 20);
            this._textBoxSnap.TabIndex = 1;
            this._textBoxSnap.Text = "C:\\Snapshots";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this._rbPng);
            this.groupBox2.Controls.Add(this._rbJpg);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this._textBoxSnap);
            this.groupBox2.Location = new System.Drawing.Point(15, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(611, 86);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Snapshots";
            // 
            // _rbPng
            // 
            this._rbPng.AutoSize = true;
            this._rbPng.Location = new System.Drawing.Point(113, 55);
            this._rbPng.Name = "_rbPng";
            this._rbPng.Size = new System.Drawing.Size(48, 17);
            this._rbPng.TabIndex = 4;
            this._rbPng.TabStop = true;
            this._rbPng.Text = "PNG";
            this._rbPng.UseVisualStyleBackColor = true;
            // 
            // _rbJpg
            // 
            this._rbJpg.AutoSize = true;
            this._rbJpg.Location = new System.Drawing.Point(62, 55);
            this._rbJpg.Name = "_rbJpg";
            this._rbJpg.Size = new System.Drawing.Size(45, 17);
            this._rbJpg.TabIndex = 3;
            this._rbJpg.TabStop = true;
            this._rbJpg.Text = "JPG";
            this._rbJpg.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Format";
            // 
            // _checkBoxWarnings
            // 
            this._checkBoxWarnings.AutoSize = true;
            this._checkBoxWarnings.Location = new System.Drawing.Point(7, 19);
            this._checkBoxWarnings.Name = "_checkBoxWarnings";
            this._checkBoxWarnings.Size = new System.Drawing.Size(106, 17);
            this._checkBoxWarnings.TabIndex = 5;
            this._checkBoxWarnings.Text = "Disable warnings";
            this._checkBoxWarnings.UseVisualStyleBackColor = true;
            // 
            // _groupBoxGeneral
            // 
            this._groupBoxGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxGeneral.Controls.Add(this._checkBoxWarnings);
            this._groupBoxGeneral.Location = new System.Drawing.Point(15, 137);
            this._groupBoxGeneral.Name = "_groupBoxGeneral";
            this._groupBoxGeneral.Size = new System.Drawing.Size(611, 48);
            this._groupBoxGeneral.TabIndex = 6;
            this._groupBoxGeneral.TabStop = false;
            this._groupBoxGeneral.Text = "General";
            // 
            // BDewarping_OptionsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._groupBoxGeneral);
            this.Controls.Add(this.groupBox2);
            this.Name = "BDewarping_OptionsUserControl";
            this.Size = new System.Drawing.Size(645, 321);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this._groupBoxGeneral.ResumeLayout(false);
            this._groupBoxGeneral.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label1;
        /// <summary>
        /// These fields are assigned only in InitializeComponent, so none of the properties above
        /// can be used before the constructor runs it.
        /// </summary>
        private System.Windows.Forms.TextBox _textBoxSnap;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton _rbJpg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton _rbPng;
        private System.Windows.Forms.CheckBox _checkBoxWarnings;
        private System.Windows.Forms.GroupBox _groupBoxGeneral;
    }
}
