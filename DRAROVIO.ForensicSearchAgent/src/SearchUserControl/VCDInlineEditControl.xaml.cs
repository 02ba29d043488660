/*
 * Drives the inline filter button of the search view, which opens a floating configuration window
 * and a progress window and toggles each closed on a second click. FilterWindowPosition keeps the
 * configuration window's last position in a per-user file, together with a fingerprint of the
 * monitor layout. OnConfigure reads that file before showing the window, and
 * OnSearchConfigWindowClosed writes it back. Updated and StopEvent from FilterValueIVA, together
 * with the reload button, track whether the current search still matches its scope: a scope change
 * turns Value off and shows the button, and the button turns Value back on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using System.Windows.Media;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl;

/// <summary>
/// Holds the remembered window position. The position is reused only when the screens reported now
/// give the same fingerprint as when it was saved.
/// </summary>
internal sealed class FilterWindowPosition : ConfigurationItemBase
{
    public string DisplayString { get; set; } = "unset";
    public double Top { get; set; }
    public double Left { get; set; }
    /// <summary>
    /// True means Top and Left hold a usable position. Close writes the file only in that case and
    /// deletes it otherwise.
    /// </summary>
    public bool IsInit { get; set; }

    /// <summary>
    /// The screen configuration must be on here - otherwise if the screen config is changed, we will just
    /// hang in the filter somewhere
    /// </summary>
    /// <param name="update">Whether the generated string is stored in <see cref="DisplayString"/></param>
    public string GenerateDisplayString(bool update)
    {
        // The fingerprint joins index, device name and primary flag for each screen in order. With
        // screens D1 (primary) and D2, the result is "0D1True1D2False".
        string ret = string.Empty;
        int iterator = 0;
        var screens = System.Windows.Forms.Screen.AllScreens;
        foreach (var item in screens)
        {
            ret += iterator.ToString();
            ret += item.DeviceName;
            ret += item.Primary.ToString();
            iterator++;
        }

        // When update is false, the fingerprint is computed for comparison only and DisplayString
        // keeps its old value.
        if (update)
        {
            DisplayString = ret;
        }

        return ret;
    }

    public void Init()
    {
        // Set first, and cleared on each path below that leaves no trusted position.
        this.IsInit = true;

        try
        {
            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: WindowPos", $"Config file: {GetConfigName()}");

            // A missing or still empty file is created empty and the stored position is treated
            // as unknown, so the caller falls back to the computed position.
            if (!File.Exists(GetConfigName()) || new FileInfo(GetConfigName()).Length == 0)
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(GetConfigName()));
                // Disposing the writer leaves an empty file. The zero-length test above sends a
                // later Init down this same path until Close writes content.
                using (var fs = File.CreateText(GetConfigName()))
                {
                    this.IsInit = false;
                    EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: WindowPos", $"Config file: did not exist");
                    return;
                }
            }

            var filtertxt = File.ReadAllText(GetConfigName());
            var xmlDoc = new XmlDocument();
            var xmlRead = new StringReader(filtertxt);
            // Prohibiting DTDs makes a document that contains one throw. The catch below logs the
            // exception and rethrows it.
            using (var xmlReader = XmlReader.Create(xmlRead, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit }))
            {
                xmlDoc.Load(xmlReader);
            }

            this.Deserialize(xmlDoc.DocumentElement);
            // Passing true also refreshes DisplayString, so a later Close stores the current
            // layout rather than the old one.
            if (GenerateDisplayString(true) == this.GetProperty(PluginDefinition.PropDisplayString))
            {
                // Display was unchanged, so we know we can trust the position
                this.Top = Convert.ToDouble(this.GetProperty(PluginDefinition.PropDisplayHintTop), CultureInfo.InvariantCulture);
                this.Left = Convert.ToDouble(this.GetProperty(PluginDefinition.PropDisplayHintLeft), CultureInfo.InvariantCulture);
            }
            else
            {
                EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: InlineFilter", $"Old Display String did not match current display string: {this.GetProperty(PluginDefinition.PropDisplayString)} vs. {DisplayString}");
                // A changed layout discards the position, so OnConfigure falls back to the
                // position it computes next to the button.
                this.Top = 0;
                this.Left = 0;
                this.IsInit = false;
            }

            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: InlineFilter", $"Config file: Top: {Top} - Left: {this.Left} DisplayString: IsInit: {this.IsInit}");
        }
        catch (Exception ex)
        {
            EnvironmentManager.Instance.Log(true, $"{PluginDefinition.StaticName}: InlineFilter", $"Error: {ex.Message}");
            this.IsInit = false;
            // Rethrown after the flag is cleared. In OnConfigure, the caller's catch closes the
            // half-built window.
            throw;
        }
    }

    public void Close()
    {
        SetProperty(PluginDefinition.PropDisplayHintTop, Convert.ToString(Top, CultureInfo.InvariantCulture));
        SetProperty(PluginDefinition.PropDisplayHintLeft, Convert.ToString(Left, CultureInfo.InvariantCulture));
        SetProperty(PluginDefinition.PropDisplayString, DisplayString);
        // Creates the directory and an empty file when missing, so the write or delete below has a
        // file to act on.
        if (!File.Exists(GetConfigName()))
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(GetConfigName()));
            using (var _ = File.CreateText(GetConfigName()))
            {
            }
        }

        if (this.IsInit)
        {
            File.WriteAllText(GetConfigName(), this.SerializeToString());
        }
        else
        {
            // Removing the file makes the next Init treat the position as unknown.
            File.Delete(GetConfigName());
        }
    }

    private static string GetConfigName()
    {
        // Stored under the per-user application data path, so each user keeps a separate position.
        return  $"{System.Windows.Forms.Application.UserAppDataPath}{Path.DirectorySeparatorChar}Contoso{Path.DirectorySeparatorChar}FSA{Path.DirectorySeparatorChar}FSA2022A.cfg";
    }
}

/// <summary>
///     Search filter user control
/// </summary>
public partial class VCDInlineEditControl
{
    /// <summary>
    /// A null field means the window is not open. Each button uses its field to decide between
    /// opening and closing its window.
    /// </summary>
    WpfSearchConfigWindow wpfSearchConfigWindow;
    WpfProgressWindow wpfProgressgWindow;

    FilterWindowPosition windowPos = new FilterWindowPosition();

    public StatusPopup StatusPopup { get; private set; }

    /// <summary>
    ///     Initializes a new instance of the <see cref="VCDInlineEditControl" /> class.
    /// </summary>
    public VCDInlineEditControl(FilterConfiguration forensicSearchAgentFilterConfiguration)
    {
        InitializeComponent();
    }

    /// <summary>
    ///     Initializes this instance.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Close sets windowPos to null, so a control that is initialized again gets a fresh
        // instance and can save positions again.
        if (this.windowPos is null)
        {
            this.windowPos = new FilterWindowPosition();
        }

        if (FilterValue is not FilterValueIVA valueIVA)
        {
            return;
        }

        valueIVA.Updated += OnFilterUpdate;
        valueIVA.StopEvent += OnStopEvent;
        // For a disabled filter, the button shows the current value as text, and both buttons stop
        // accepting clicks.
        if (valueIVA.IsDisabled)
        {
            _bConfigure.Content = valueIVA.DisplayValue;
            _bConfigure.IsEnabled = false;
            _bStatusInfo.IsEnabled = false;
        }

        _bReloadSearch.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    ///     close this instance
    /// </summary>
    public override void Close()
    {
        // Cleared first. A configuration window closing after this point skips the position save
        // in OnSearchConfigWindowClosed.
        windowPos = null;
        base.Close();
        if (FilterValue is not FilterValueIVA valueIVA)
        {
            return;
        }

        valueIVA.CancelSearchRequested(Guid.Empty);       
        valueIVA.Updated -= OnFilterUpdate;
        valueIVA.StopEvent -= OnStopEvent;
    }

    /// <summary>
    /// Configures the button pressed event
    /// </summary>
    /// <param name="sender">Button pressed</param>
    /// <param name="e">Event arguments</param>
    public void OnConfigure(object sender, RoutedEventArgs e)
    {
        EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"On Configure");
        // The first click creates and shows the window. A click while it is open asks it to close,
        // and the Closed handler then clears the field.
        if (wpfSearchConfigWindow is null)
        {
            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- Creating filter control");

            var presentationSource = PresentationSource.FromVisual(this);
            var matrix = presentationSource.CompositionTarget.TransformToDevice;
            var dpiX = matrix.M11;
            
            var bottomOffset = 0;
            var position = _bConfigure.PointToScreen(new Point(0, 0));
            // The values are divided by the device scale to get device-independent units. With the
            // button at Y 1200 and a scale of 1.5, (1200 − 570 × 1.5) / 1.5 = 230, which is 570
            // units above the button. At Y 600 the result is negative and is clamped to 0.
            var top = Math.Max((position.Y - (570 + bottomOffset) * dpiX) / dpiX , 0);
            var x = position.X / dpiX;
            try
            {
                wpfSearchConfigWindow = new WpfSearchConfigWindow(new VCDSearchFilterEditControl(new FilterConfiguration()), top, x);
                EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- Created filter control");
                // Reads the saved position from disk. An exception here goes to the catch below.
                this.windowPos?.Init();
                EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- After window pos init: top: {this.windowPos?.Top} left: {this.windowPos?.Left} isInit: {this.windowPos?.IsInit}");
                // Hooked before Init and Show, so the position is saved however the window ends up
                // closed.
                wpfSearchConfigWindow.Closed += OnSearchConfigWindowClosed;


                EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"---- Init filter control start ----");
                wpfSearchConfigWindow.Init(FilterValue, SearchScope);
                EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"---- Init filter control done ----");

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, $"{PluginDefinition.StaticName}: XAML Inline filter",
                    $"Error in init: {ex.Message}");

                wpfSearchConfigWindow?.Close();
                wpfSearchConfigWindow = null;

                throw;
            }


            // If Close has already cleared windowPos, the window stays created and initialized but
            // is not positioned or shown.
            if (this.windowPos == null)
            {
                return;
            }
            // A saved position wins only when Init found a matching screen layout. Otherwise the
            // computed position next to the button is used.
            if (!this.windowPos.IsInit)
            {
                wpfSearchConfigWindow.Top = top;
                wpfSearchConfigWindow.Left = x;
            }
            else
            {
                wpfSearchConfigWindow.Top = this.windowPos.Top;
                wpfSearchConfigWindow.Left = this.windowPos.Left;
            }
            wpfSearchConfigWindow.Topmost = true;
            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- Showing filter control at: {wpfSearchConfigWindow.Top}x{wpfSearchConfigWindow.Left}");
            wpfSearchConfigWindow.Show();
            _bReloadSearch.Visibility = Visibility.Collapsed;
            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- Showing filter control done");

        }
        else
        {
            EnvironmentManager.Instance.Log(false, $"{PluginDefinition.StaticName}: XAML Inline filter", $"- Filter was open - closing it");
            wpfSearchConfigWindow.EditControlCloseEvent();
        }
    }

    /// <summary>
    /// Provides status information for the current search
    /// </summary>
    /// <param name="sender">Button</param>
    /// <param name="e">Event arguments</param>
    public void OnStatusInfo(object sender, RoutedEventArgs e)
    {
        // Toggles the progress window the same way as the configuration window: create on the
        // first click, ask to close on the next.
        if (wpfProgressgWindow is null)
        {
            this.StatusPopup = new StatusPopup();
            this.StatusPopup.CancelRequest += OnCancelRequest;
            wpfProgressgWindow = new WpfProgressWindow(this.StatusPopup);

            // Without a FilterValueIVA there is no progress source, so the window is neither
            // initialized nor shown.
            if (FilterValue is not FilterValueIVA value)
            {
                return;
            }

            wpfProgressgWindow.Init(value.StatusContainer.ProgressLookup);
            wpfProgressgWindow.Closed += OnProgressWindowClosed;

            var presentationSource = PresentationSource.FromVisual(this);
            var matrix = presentationSource.CompositionTarget.TransformToDevice;
            var dpiX = matrix.M11;
            
            var position = _bStatusInfo.PointToScreen(new Point(0, 0));
            // Places the window just below the button: Y / scale + Height. With Y 300, scale 1.25
            // and Height 24, that gives 240 + 24 = 264.
            wpfProgressgWindow.Top = Math.Max((position.Y + _bStatusInfo.Height * dpiX) / dpiX, 0); 
            wpfProgressgWindow.Left = position.X / dpiX;
            wpfProgressgWindow.Topmost = true;
            wpfProgressgWindow.Show();
        }
        else
        {
            if (this.StatusPopup is null)
            {
                return;
            }

            // The cancel handler is detached before closing, so the closing popup cannot forward
            // further cancel requests.
            this.StatusPopup.CancelRequest -= OnCancelRequest;
            wpfProgressgWindow.EditControlCloseEvent(this, EventArgs.Empty);
        }
    }

    private void OnStopEvent(object sender, EventArgs e)
    {
        // StopEvent can arrive off the UI thread. The visibility change is therefore marshalled to
        // the button's dispatcher when needed.
        if(_bReloadSearch.Dispatcher.CheckAccess())
        {
            _bReloadSearch.Visibility = Visibility.Visible;
        }
        else
        {
            _bReloadSearch.Dispatcher.Invoke(()=> { _bReloadSearch.Visibility = Visibility.Visible;});
        }
    }

    private void OnCancelRequest(object sender, CancelSearchEventArgs e)
    {
        if (FilterValue is not FilterValueIVA value)
        {
            return;
        }

        // Forwards the transaction id from the popup unchanged.
        value.CancelSearchRequested(e.TransactionId);
    }

    private void OnSearchConfigWindowClosed(object sender, EventArgs e)
    {
        if (wpfSearchConfigWindow is null)
        {
            return;
        }

        if (this.windowPos is not null)
        {
            // Captures where the user left the window, stamps it with the current screen
            // fingerprint, marks it trusted and writes it to disk.
            this.windowPos.Top = wpfSearchConfigWindow.Top;
            this.windowPos.Left = wpfSearchConfigWindow.Left;
            this.windowPos.GenerateDisplayString(true);
            this.windowPos.IsInit = true;
            this.windowPos.Close();
        }
            
        wpfSearchConfigWindow.Closed -= OnSearchConfigWindowClosed;
        // Clearing the field lets the next click on the configure button build a new window.
        wpfSearchConfigWindow = null;

        if (FilterValue is not FilterValueIVA valueIVA)
        {
            return;
        }

        // If the search is active again, the reload prompt is no longer needed.
        if (valueIVA.Value == true)
        {
            _bReloadSearch.Visibility = Visibility.Collapsed;

        }
        _bConfigure.Content = valueIVA.DisplayValue;
    }

    private void OnProgressWindowClosed(object sender, EventArgs e)
    {
        if (wpfProgressgWindow is null)
        {
            return;
        }

        wpfProgressgWindow.Closed -= OnProgressWindowClosed;
        wpfProgressgWindow = null;
    }

    private void OnReloadSearch(object sender, RoutedEventArgs e)
    {
        if (FilterValue is not FilterValueIVA value)
        {
            return;
        }
        // Turning Value back on undoes the reset that OnFilterUpdate makes after a scope change.
        value.Value = true;
    }

    private void OnFilterUpdate(object sender, EventArgs e)
    {
        if (FilterValue is not FilterValueIVA valueIVA)
        {
            return;
        }

        if (valueIVA.ScopeChanged)
        {
            // The flag is consumed so that the same scope change is handled once. Value is turned
            // off and the reload button appears until the user reloads.
            valueIVA.ScopeChanged = false;
            valueIVA.Value = false;
            _bReloadSearch.Visibility = Visibility.Visible;
        }

        _bConfigure.Content = valueIVA.DisplayValue;
    }
}
