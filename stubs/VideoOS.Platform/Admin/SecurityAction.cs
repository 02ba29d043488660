// Stand-in for the host SDK (VideoOS.Platform.Admin): a permission a plug-in offers to roles.
namespace VideoOS.Platform.Admin
{
    public class SecurityAction
    {
        public SecurityAction()
        {
        }

        /// <summary>An action with its id (what permission checks name) and the name roles show.</summary>
        public SecurityAction(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }
}
