// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet: the camera models (lens types).
namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public enum E_AIOD_CameraModel
    {
        AIOD_360_OUTDOOR, AIOD_360_INDOOR, AIOD_180_MP
    }
}
