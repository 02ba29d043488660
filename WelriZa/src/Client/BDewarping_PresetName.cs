/*
 * A small name prompt with a caption label, a text box and two buttons, which reports its outcome
 * through the DialogClosed event instead of closing itself. The first button sends accepted false
 * with empty text; the second sends accepted true with the typed text. Both pass on the saving
 * flag given to the constructor.
 */
using System;
using System.Windows.Forms;

namespace WelriZa.Client
{
    /// <summary>
    /// Carries the prompt's result to DialogClosed handlers; text is always empty when the prompt
    /// was cancelled.
    /// </summary>
    public class DialogClosedArgs : EventArgs
    {
        public bool accepted;
        public string text;
        public bool saving;
    }

    public delegate void DialogClosedHandler(object sender, DialogClosedArgs e);

    public class BDewarping_PresetName : UserControl
    {
        private readonly bool _saving;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The first label names the cancel button and the second the accept button. A null or
        /// empty accept label hides the accept button, leaving only cancel. When saving is false
        /// the name text box is disabled, so the given name is shown but cannot be edited.
        /// </summary>
        public BDewarping_PresetName(string caption, string presetName, string btnCancel, string btnAccept, bool saving)
        {
            InitializeComponent();
            _btn1.Text = btnCancel;
            _btn2.Text = btnAccept;
            _label.Text = caption;
            _textBoxName.Text = presetName;
            _saving = saving;

            if(string.IsNullOrEmpty(btnAccept))
            {
                _btn2.Visible = false;
            }

            if (!_saving)
            {
                _textBoxName.Enabled = false;
            }
        }

        public event DialogClosedHandler DialogClosed;

        private void _btn1_Click(object sender, EventArgs e)
        {
            DialogClosedArgs args = new DialogClosedArgs();
            args.accepted = false;
            args.text = "";
            args.saving = _saving;
            // Handlers receive the hosting Parent as sender, not this control itself.
            DialogClosed(Parent, args);
        }

        private void _btn2_Click(object sender, EventArgs e)
        {
            DialogClosedArgs args = new DialogClosedArgs();
            args.accepted = true;
            args.text = _textBoxName.Text;
            args.saving = _saving;
            DialogClosed(Parent, args);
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
            this._label = new System.Windows.Forms.Label();
            this._btn1 = new System.Windows.Forms.Button();
            this._textBoxName = new System.Windows.Forms.TextBox();
            this._btn2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new System.Drawing.Point(16, 15);
            this._label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(99, 20);
            this._label.TabIndex = 0;
            this._label.Text = "Preset name";
            // 
            // _btn1
            // 
            this._btn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btn1.Location = new System.Drawing.Point(222, 80);
            this._btn1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btn1.Name = "_btn1";
            this._btn1.Size = new System.Drawing.Size(84, 34);
            this._btn1.TabIndex = 1;
            this._btn1.Text = "button1";
            this._btn1.UseVisualStyleBackColor = true;
            this._btn1.Click += new System.EventHandler(this._btn1_Click);
            // 
            // _textBoxName
            // 
            this._textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._textBoxName.Location = new System.Drawing.Point(21, 40);
            this._textBoxName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._textBoxName.Name = "_textBoxName";
            this._textBoxName.Size = new System.Drawing.Size(286, 26);
            this._textBoxName.TabIndex = 2;
            // 
            // _btn2
            // 
            this._btn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btn2.Location = new System.Drawing.Point(129, 80);
            this._btn2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btn2.Name = "_btn2";
            this._btn2.Size = new System.Drawing.Size(84, 34);
            this._btn2.TabIndex = 3;
            this._btn2.Text = "button1";
            this._btn2.UseVisualStyleBackColor = true;
            this._btn2.Click += new System.EventHandler(this._btn2_Click);
            // 
            // BDewarping_PresetName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._btn2);
            this.Controls.Add(this._textBoxName);
            this.Controls.Add(this._btn1);
            this.Controls.Add(this._label);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "BDewarping_PresetName";
            this.Size = new System.Drawing.Size(324, 118);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label _label;
        private System.Windows.Forms.Button _btn1;
        private System.Windows.Forms.TextBox _textBoxName;
        private System.Windows.Forms.Button _btn2;
    }
}
