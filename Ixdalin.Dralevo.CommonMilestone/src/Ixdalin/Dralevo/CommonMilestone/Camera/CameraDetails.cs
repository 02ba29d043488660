/*
 * Immutable holder of a camera's Name, Address and Driver; CameraHelper fills them from the host's
 * hardware configuration.
 */
namespace Ixdalin.Dralevo.CommonMilestone.Camera
{
    public class CameraDetails
    {
        public CameraDetails(string name, string address, string driver)
        {
            Name = name;
            Address = address;
            Driver = driver;
        }

        public string Name { get; }
        public string Address { get; }
        public string Driver { get; }
    }
}
