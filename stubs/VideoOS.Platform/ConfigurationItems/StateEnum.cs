// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the state of a server task.
namespace VideoOS.Platform.ConfigurationItems
{
    public enum StateEnum
    {
        Idle,
        InProgress,
        Executing,
        Pending,
        Success,
        Error
    }
}
