// Stand-in for the host SDK (VideoOS.Platform.Admin): a plug-in's node in the host's item tree,
// with the manager of its items and the security actions that roles are given on it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Platform.Admin
{
    public class ItemNode
    {
        public ItemNode()
        {
        }

        public ItemNode(Guid kind, Guid parentKind, string name, Image icon, string namePlural, Image iconPlural,
            Category category, bool includeInExport, ItemsAllowed itemsAllowed, ItemManager itemManager,
            object childNodes, List<SecurityAction> securityActions, object extra1, object extra2, PlacementHint placementHint)
        {
            Kind = kind;
            Name = name;
            ItemsAllowed = itemsAllowed;
            ItemManager = itemManager;
            SecurityActions = securityActions ?? new List<SecurityAction>();
            PlacementHint = placementHint;
        }

        /// <summary>The node's id: the host checks its security actions against it.</summary>
        public Guid Kind { get; }
        public string Name { get; }
        public ItemsAllowed ItemsAllowed { get; }
        public ItemManager ItemManager { get; }
        public List<SecurityAction> SecurityActions { get; } = new List<SecurityAction>();
        public PlacementHint PlacementHint { get; }
    }
}
