// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet: the camera mountings.
namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public enum E_AIOD_CameraMounting
    {
        AIOD_CM_CEILING, AIOD_CM_FLOOR, AIOD_CM_WALL
    }
}
