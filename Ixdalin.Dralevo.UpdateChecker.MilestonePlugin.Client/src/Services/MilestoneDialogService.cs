/*
 * Shows the update checker's windows inside the host application. These are a non-modal software
 * update window built around a view model, modal yes/no confirmations, non-modal alerts, a
 * WinForms folder picker and application exit. A confirmation needs an owner: the WPF main window
 * when it is opened from the update window, or otherwise the native handle in WindowHandle.
 * Without either, it returns false without showing anything.
 */
using System.Windows;
using System.Windows.Interop;
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Ixdalin.Dralevo.UpdateChecker.Common.Translation;
using Ixdalin.Dralevo.UpdateChecker.Common.ViewModels;
using Ixdalin.Dralevo.UpdateChecker.Ui.Views;
using Ixdalin.Dralevo.Wpf.Controls;
using Ixdalin.Dralevo.Wpf.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Mvvm.Messaging;
using System;
using WinFormsApplication = System.Windows.Forms.Application;
using WpfApplication = System.Windows.Application;
using System.Windows.Forms;

namespace Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client.Services;

internal sealed class MilestoneDialogService(IServiceProvider serviceProvider) : IDialogService
{
    /// <summary>
    /// Native handle of the host window. It must be set before ShowConfirmationDialog is called
    /// from outside the update window, or that call returns false.
    /// </summary>
    public nint? WindowHandle { get; set; }

    public void ShowSoftwareUpdateWindow(SoftwareUpdateData softwareUpdateData)
    {
        // Each dependency is resolved from the injected provider. GetRequiredService throws if one
        // of them is not registered.
        var viewModel = new SoftwareUpdateContentViewModel(
            serviceProvider.GetRequiredService<ILogger<SoftwareUpdateContentViewModel>>(),
            serviceProvider.GetRequiredService<IConfigurationAccessService>(),
            serviceProvider.GetRequiredService<IDialogService>(),
            serviceProvider.GetRequiredService<IDispatcherService>(),
            serviceProvider.GetRequiredService<IHttpClientService>(),
            serviceProvider.GetRequiredService<IMessenger>(),
            serviceProvider.GetRequiredService<IProcessHandlerService>(),
            serviceProvider.GetRequiredService<IProgressAndStatusViewModel>(),
            softwareUpdateData);

        var softwareUpdateContent = new SoftwareUpdateContent
        {
            DataContext = viewModel
        };
        // FindResource throws if no "download" resource exists, and the cast requires the resource
        // to be a Geometry.
        var downloadIcon = (System.Windows.Media.Geometry)WpfApplication.Current.FindResource("download");

        var messageWindow = new MessageWindow
        {
            Icon = downloadIcon.ToImageSource(System.Windows.Media.Brushes.Black),
            Message = softwareUpdateContent,
            Positive = Strings.DialogService_Button_InstallUpdate,
            PositiveCommand = viewModel.InstallUpdateCommand,
            Negative = Strings.DialogService_Button_UpdateLater,
            OptionalButtonText = Strings.DialogService_Button_SkipThisVersion,
            OptionalButtonCommand = viewModel.SkipThisVersionCommand,
            Title = Strings.DialogService_Title_SoftwareUpdate,
            MinWidth = 620,
            MinHeight = 450,
        };

        // Show is non-modal and returns at once. The user's choice is acted on by the bound
        // commands, not by this method.
        messageWindow.Show();
    }

    public bool ShowConfirmationDialog(string title, string text, bool isOpenedBySoftwareUpdateWindow = false)
    {
        var messageWindow = new MessageWindow
        {
            Title = title,
            Text = text,
            Positive = Strings.DialogService_Button_Yes,
            Negative = Strings.DialogService_Button_No
        };

        // The update window's case is checked first, so WindowHandle is not needed there.
        if (isOpenedBySoftwareUpdateWindow)
        {
            messageWindow.Owner = WpfApplication.Current.MainWindow;
            messageWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        else if (WindowHandle == null)
        {
            return false;
        }
        else
        {
            // Setting Owner through the interop helper gives the WPF window a native owner, which
            // keeps the dialog tied to the host window.
            var milestoneMainWindowWindowInteropHelper = new WindowInteropHelper(messageWindow)
            {
                Owner = WindowHandle.Value
            };
        }

        // ShowDialog returns a nullable bool. A null result counts as false, just like pressing
        // No.
        return messageWindow.ShowDialog().GetValueOrDefault();
    }

    public void ShowAlert(string title, string text)
    {
        var messageWindow = new MessageWindow
        {
            Title = title,
            Text = text,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
        };

        // Alerts have no owner, are centered on the screen and do not block the caller.
        messageWindow.Show();
    }

    public string ShowFolderSelectionDialog()
    {
        using var folderBrowserDialog = new FolderBrowserDialog
        {
            Description = Strings.DialogService_Label_SelectDirectory,
            ShowNewFolderButton = false
        };

        // Both a cancelled dialog and an empty selection return string.Empty, so callers only need
        // to test for empty.
        return folderBrowserDialog.ShowDialog() == DialogResult.OK && folderBrowserDialog.SelectedPath.Length > 0
            ? folderBrowserDialog.SelectedPath
            : string.Empty;
    }

    public void CloseApplication()
    {
        // Application.Exit closes the WinForms windows and ends the message loops of the host
        // process.
        WinFormsApplication.Exit();
    }
}
