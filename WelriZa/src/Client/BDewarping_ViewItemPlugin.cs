/*
 * Registers the WelriZa view item type with the client by supplying its id, tree icon and display
 * name, and builds a new BDewarping_ViewItemManager whenever the host asks for one.
 */
using System;
using System.Drawing;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using System.Windows;

namespace WelriZa.Client
{
    public class BDewarping_ViewItemPlugin : ViewItemPlugin
    {
        public override void Init()
        {
            EnvironmentManager.Instance.EnvironmentProduct.Contains("Client10.1a");
        }

        public override void Close()
        {
        }
        
        public override Guid Id
        {
            get { return BDewarping_Definition.WelriZaViewItemPlugin; }
        }

        public override Image Icon
        {
            get { return BDewarping_Definition.TreeNodeImage; }
        }

        public override string Name
        {
            get { return "WelriZa"; }
        }

        /// <summary>
        /// Each call yields a separate manager, so every view item keeps its own preset and
        /// camera-list slots and adds one to the static instance count.
        /// </summary>
        public override ViewItemManager GenerateViewItemManager()
        {
            return new BDewarping_ViewItemManager();
        }
    }
}
