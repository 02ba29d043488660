// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet: the mouse events that steer the virtual PTZ.
namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public enum E_AIOD_MouseEvent
    {
        AIOD_ME_LeftDown, AIOD_ME_LeftUp, AIOD_ME_LeftMove, AIOD_ME_RightDown, AIOD_ME_RightUp, AIOD_ME_Wheel
    }
}
