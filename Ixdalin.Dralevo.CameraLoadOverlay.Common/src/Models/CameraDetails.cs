namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// Contains details about a camera.
    /// </summary>
    public record CameraDetails
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CameraDetails"/> record.
        /// </summary>
        /// <param name="name">The name of the camera</param>
        /// <param name="address">The IP address of the camera</param>
        /// <param name="driver">The camera driver name</param>
        public CameraDetails(string name, string address, string driver)
        {
            // Values are set once here and never change. Record equality compares name, address
            // and driver.
            this.Name = name;
            this.Address = address;
            this.Driver = driver;
        }

        public string Name { get; }

        public string Address { get; }

        public string Driver { get; }
    }
}
