/*
 * Builds the one admin-tree node that carries the plugin's three security actions, one per
 * UserRights value. CreateDummyNodeToEnableSecurityActions takes the name and icon from the plugin
 * definition, uses the fixed NodeId, and attaches a new DummyItemManager and the shared action
 * list.
 */
using System;
using System.Collections.Generic;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Translation;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client
{
    internal sealed class DummyItemManager : ItemManager
    {
        /// <summary>
        /// Constant, so every node this class builds has the same identity.
        /// </summary>
        public static readonly Guid NodeId = new Guid("B21E5821-AB1D-4F2B-A2F1-A57222FBAE6C");

        /// <summary>
        /// Action IDs are the UserRights member names from ToString, so a permission check must
        /// pass that exact text. The display labels come from the translated Strings.
        /// </summary>
        private static readonly List<SecurityAction> SecurityActionsValue =
        [
            new SecurityAction(UserRights.AllowFullConfig.ToString(), Strings.UserRight_AllowFullConfig),
            new SecurityAction(UserRights.AllowVideoConfig.ToString(),
                Strings.UserRight_AllowVideoConfig),
            new SecurityAction(UserRights.AllowHardwareConfig.ToString(),
                Strings.UserRight_AllowHardwareConfig)
        ];

        public static ItemNode CreateDummyNodeToEnableSecurityActions(PluginDefinition pluginDefinition)
        {
            return new ItemNode(
                NodeId,
                Guid.Empty,
                pluginDefinition.Name,
                pluginDefinition.Icon,
                pluginDefinition.Name,
                pluginDefinition.Icon,
                Category.None,
                true,
                ItemsAllowed.One,
                new DummyItemManager(),
                null,
                SecurityActionsValue,
                null,
                null,
                PlacementHint.Advanced
            );
        }
    }
}
