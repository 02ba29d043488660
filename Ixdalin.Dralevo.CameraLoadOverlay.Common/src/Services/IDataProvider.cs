using System;
using System.Threading.Tasks;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Services
{
    /// <summary>
    /// Fetches data of type <typeparamref name="T"/> from the camera named by <see cref="CameraId"/>.
    /// </summary>
    public interface IDataProvider<T>
    {
        Guid? CameraId { get; set; }

        Task<T> GetDataAsync();
    }
}
