// Stand-in for the host SDK (VideoOS.Platform.Client): a kind of view item; the host calls Init, then
// makes a manager for each view item of this kind.
using System;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public virtual System.Drawing.Image Icon => null;

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        /// <summary>The host makes a manager for each view item of this kind it places in a view.</summary>
        public abstract ViewItemManager GenerateViewItemManager();
    }
}
