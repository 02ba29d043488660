/*
 * Hosts a WPF event subscription view inside a WinForms admin tab and edits which hardware device
 * events are enabled for the associated item. Init loads the item's event configuration into the
 * view model as categories. A change anywhere under a category raises the tab's
 * configuration-changed notice. ValidateAndSave copies the tree's enabled states back onto the
 * configuration's child items and saves them, then sends F5 on the WPF dispatcher. Both methods
 * look up the configuration item afresh and throw if it is missing.
 */
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;

using Microsoft.Extensions.Logging;

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.ConfigurationItems;

using Ixdalin.Dralevo.CameraConfiguration.Ui.Views;
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription.AdminTabs;

internal sealed class AdminTabUserControl : TabUserControl
{
    private readonly ILogger _logger;
    private readonly EventSubscriptionViewModel _eventSubscriptionViewModel;
    private readonly Item _associatedItem;
    private IContainer components;
    public ElementHost elementHost;
    private EventSubscriptionView eventSubscriptionView;

    public AdminTabUserControl(ILogger<AdminTabUserControl> logger,
        EventSubscriptionViewModel eventSubscriptionViewModel, Item associatedItem)
    {
        _logger = logger;
        _eventSubscriptionViewModel = eventSubscriptionViewModel;
        _associatedItem = associatedItem;
        InitializeComponent();
        // The view only exists once InitializeComponent has run, so the DataContext can be set no
        // earlier.
        eventSubscriptionView.DataContext = _eventSubscriptionViewModel;
    }

    public override void Init()
    {
        base.Init();

        // A missing configuration item is logged and then thrown as InvalidOperationException, so
        // the tab never opens with an empty list.
        var hardwareDeviceEventConfigItem = _associatedItem.GetCameraHardwareDeviceEventConfigItem();
        if (hardwareDeviceEventConfigItem == null)
        {
            _logger.LogError("Could not find hardware device event config item for {Item}", _associatedItem);
            throw new InvalidOperationException("Could not find hardware device event config item for the selected tab");
        }

        foreach (var category in hardwareDeviceEventConfigItem.GroupedByCategory())
        {
            // A category starts checked only if every child is enabled; a category with no
            // children starts checked because All on an empty sequence returns true.
            category.IsEnabled = category.Children.All(c => c.IsEnabled);
            category.DescendantChanged += (_, _) => FireConfigurationChanged();
            _eventSubscriptionViewModel.AvailableEvents.Add(category);
        }

        // Runs after every category has been added, so the view model starts with the full set.
        _eventSubscriptionViewModel.Init();
    }

    public override bool ValidateAndSave()
    {
        var hardwareDeviceEventConfigItem = _associatedItem.GetCameraHardwareDeviceEventConfigItem();
        if (hardwareDeviceEventConfigItem == null)
        {
            _logger.LogError("Could not find hardware device event config item for {Item}", _associatedItem);
            throw new InvalidOperationException("Could not find hardware device event config item for the selected tab");
        }
        foreach (var childItem in hardwareDeviceEventConfigItem.HardwareDeviceEventChildItems)
        {
            // Children are matched by display name, so duplicate names all take the first match's
            // state; an event missing from the tree keeps its enabled state.
            var isActive = _eventSubscriptionViewModel.AvailableEvents
                .SelectMany(t => t.Children)
                .FirstOrDefault(child => child.Name == childItem.DisplayName)?.IsEnabled ?? childItem.Enabled;
            // Enabled and EventUsed always receive the same value.
            childItem.Enabled = isActive;
            childItem.EventUsed = isActive;

        }
        // A single Save persists the changes to all child items together.
        hardwareDeviceEventConfigItem.Save();

        // Invoke blocks until the WPF UI thread has run the lambda; SendKeys.Send then sends an F5
        // key press to the active window.
        Application.Current.Dispatcher.Invoke(() =>
        {
            System.Windows.Forms.SendKeys.Send("{F5}");
        });

        // Reaching this point always returns true, because every failure above throws instead.
        return true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Fills the control with an ElementHost docked to it, which wraps the WPF view; layout is
    /// suspended while the host is set up.
    /// </summary>
    private void InitializeComponent()
    {
        elementHost = new ElementHost();
        eventSubscriptionView = new EventSubscriptionView();
        SuspendLayout();
        //
        // elementHost
        //
        elementHost.AutoSize = true;
        elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
        elementHost.Location = new System.Drawing.Point(0, 0);
        elementHost.Name = "elementHost";
        elementHost.Size = new System.Drawing.Size(500, 373);
        elementHost.TabIndex = 0;
        elementHost.Text = "elementHost";
        elementHost.Child = eventSubscriptionView;
        //
        // AdminTabUserControl
        //
        AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(elementHost);
        Name = "AdminTabUserControl";
        Size = new System.Drawing.Size(500, 373);
        ResumeLayout(false);
        PerformLayout();
    }
}
