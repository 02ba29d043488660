// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet: the colour formats of the frames fed to AddFrame.
namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public enum E_AIOD_ColorFormat
    {
        I420, RGBA
    }
}
