// Stand-in for a camera: the program's entry. The RCP+ driver-command part (RcpCameraStandIn)
// is a class that a test or example starts on the host SDK stand-in; this entry serves nothing.
namespace CameraStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
