namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// The refresh interval of the overlay; each value is its number of seconds.
    /// </summary>
    public enum UpdateInterval
    {
        OneSecond = 1,
        TwoSeconds = 2,
        FiveSeconds = 5,
        TenSeconds = 10,
    }
}
