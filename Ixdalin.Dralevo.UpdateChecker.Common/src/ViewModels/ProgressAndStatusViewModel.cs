/*
 * Exposes a busy flag and progress data as bindable observable properties, and relays the
 * generated cancel command to listeners through the CancelRequested event.
 */
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;

namespace Ixdalin.Dralevo.UpdateChecker.Common.ViewModels
{
    public sealed partial class ProgressAndStatusViewModel : ObservableObject, IProgressAndStatusViewModel
    {
        public event EventHandler CancelRequested;

        [ObservableProperty]
        private bool busy;

        [ObservableProperty]
        private ProgressData progressData;

        [RelayCommand]
        private void Cancel()
        {
            // Passes null as the event args; with no subscribers the command does nothing.
            this.CancelRequested?.Invoke(this, null);
        }
    }
}
