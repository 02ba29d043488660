// Stand-in for the host SDK (VideoOS.Platform.Client): the WinForms control of a view item. The host
// sets WindowInformation, calls Init after placing it and Close before removing it, and selects it.
using System;
using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
    public class ViewItemUserControl : UserControl
    {
        public WindowInformation WindowInformation { get; set; } = new WindowInformation();
        public virtual bool ShowToolbar => false;
        public virtual bool Maximizable => false;
        public virtual bool Selectable => false;
        public virtual bool Selected { get; set; }

        /// <summary>Raised by FireClickEvent / FireDoubleClickEvent for the host.</summary>
        public event EventHandler ClickEvent;
        public event EventHandler DoubleClickEvent;

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        public virtual void Print()
        {
        }

        protected void FireClickEvent()
        {
            ClickEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void FireDoubleClickEvent()
        {
            DoubleClickEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
