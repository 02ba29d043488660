namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Services
{
    /// <summary>
    /// Keeps settings objects under a key.
    /// </summary>
    public interface ISettingsStorage
    {
        /// <summary>
        /// Returns null when nothing is stored under <paramref name="key"/>.
        /// </summary>
        T? Load<T>(string key) where T : class;

        void Save<T>(string key, T value) where T : class;
    }
}
