using System;
using System.Windows.Controls;
using VideoOS.Platform.Search;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl;

/// <summary>
/// Edit control showing the status of the current search
/// </summary>
public partial class StatusFilterEditControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StatusFilterEditControl" /> class.
    /// </summary>
    /// <param name="filterConfig">The filter configuration.</param>
    /// <exception cref="ArgumentNullException">filterConfig</exception>
    public StatusFilterEditControl(StatusFilterConfiguration filterConfig)
    {
        // The configuration is only checked, not kept; the label is fed solely from the filter
        // value's status events.
        if (filterConfig is null)
        {
            throw new ArgumentNullException(nameof(filterConfig));
        }

        InitializeComponent();
    }

    /// <summary>
    /// Initializes the parent
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Only a FilterValueStatus can report status, so other filter values leave the label
        // empty.
        if (FilterValue is FilterValueStatus statusValue)
        {
            statusValue.StatusChanged -= OnStatusChanged;
            statusValue.StatusChanged += OnStatusChanged;
        }
    }

    /// <summary>
    /// Unhooks from the filter value, which outlives this control
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (FilterValue is FilterValueStatus statusValue)
        {
            statusValue.StatusChanged -= OnStatusChanged;
        }
    }
    
    private void OnStatusChanged(object sender, StatusChangedEventArgs e)
    {
        if (e is null)
        {
            return;
        }

        if (_statusLabel is null)
        {
            throw new InvalidOperationException($"The status label ({nameof(_statusLabel)}) is not initialized.");
        }

        // Status events may come from a worker thread, so the label is set on the UI dispatcher.
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            lock (this._statusLabel)
            {
                this._statusLabel.Content = e.Status;
            }
        });
    } 
}
