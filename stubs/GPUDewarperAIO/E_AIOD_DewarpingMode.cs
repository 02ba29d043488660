// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet: the dewarping layouts.
namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public enum E_AIOD_DewarpingMode
    {
        AIOD_DM_PTZ, AIOD_DM_QUAD, AIOD_DM_MODIFIED_PANORAMA, AIOD_DM_360PANO, AIOD_DM_OVERVIEW, AIOD_DM_CORRIDOR
    }
}
