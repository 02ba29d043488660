using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using DRAROVIO.ForensicSearchAgent.Models;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl;

/// <summary>
///     The standard search result for FSA
/// </summary>
public partial class SearchResultUserControl : VideoOS.Platform.Search.SearchResultUserControl
{
    /// <summary>
    /// Type of the object
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// The image displayed in the result
    /// </summary>
    public ImageSource Image { get; set; }

    /// <summary>
    /// The icon displayed on the image
    /// </summary>
    public ImageSource Icon { get; set; }

    /// <summary>
    /// The control binds to itself, so Type and Icon changes reach the view only through
    /// OnPropertyChanged.
    /// </summary>
    public SearchResultUserControl()
    {
        InitializeComponent();
        SuppressDefaultLoadingVisualization = false;
        DataContext = this;
        Type = string.Empty;
    }

    public override void Init(SearchResultData searchResultData)
    {
        // Results of any other data type keep the empty Type and no icon.
        if (searchResultData is not ResultData resultData)
        {
            return;
        }

        this.Icon = LoadBitmapImageResource();
        // Invariant culture keeps the shown object number free of the user's locale formatting.
        Type = resultData.RObjectID.ToString(CultureInfo.InvariantCulture);
        // Raised after both values are set, because the bindings read the properties and get no
        // automatic notification.
        OnPropertyChanged(nameof(Type));
        OnPropertyChanged(nameof(Icon));
    }

    private static BitmapImage LoadBitmapImageResource()
    {
        return new BitmapImage(new Uri("pack://application:,,,/DRAROVIO.ForensicSearchAgent;component/ResultImages/_sa_icon_32.png"));
    }
}
