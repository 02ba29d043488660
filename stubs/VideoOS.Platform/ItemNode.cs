// Stand-in for the host SDK (VideoOS.Platform): a plug-in's node in the host's item tree.
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform
{
    public class ItemNode
    {
        public ItemNode()
        {
        }

        /// <summary>
        /// The kind of the node's items, their names and icons, how the host shows and places the
        /// node, the manager that makes its controls, and the permissions it offers.
        /// </summary>
        public ItemNode(Guid kind, Guid parentKind, string sectionName, Image sectionIcon, string itemName, Image itemIcon,
            Category category, bool includeInExport, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> children,
            List<SecurityAction> securityActions, object contextMenu, object propertyUserControl, PlacementHint placementHint)
        {
            Kind = kind;
            Name = itemName;
            ItemsAllowed = itemsAllowed;
            ItemManager = itemManager;
            SecurityActions = securityActions ?? new List<SecurityAction>();
            PlacementHint = placementHint;
        }

        public Guid Kind { get; }
        public string Name { get; }
        public ItemsAllowed ItemsAllowed { get; }
        public ItemManager ItemManager { get; }
        public List<SecurityAction> SecurityActions { get; } = new List<SecurityAction>();
        public PlacementHint PlacementHint { get; }
    }
}
