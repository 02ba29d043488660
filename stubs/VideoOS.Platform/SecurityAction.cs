// Stand-in for the host SDK (VideoOS.Platform): a permission a plug-in offers to roles.
namespace VideoOS.Platform
{
    public class SecurityAction
    {
        public SecurityAction()
        {
        }

        public SecurityAction(string key, string name)
        {
            Key = key;
            Name = name;
        }

        public string Key { get; }
        public string Name { get; }
    }
}
