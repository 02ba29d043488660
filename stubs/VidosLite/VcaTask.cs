// Stand-in for one task of a rule script in the maker's VCA library (Vcs.VidosLite).
namespace Vcs.VidosLite
{
    public class VcaTask
    {
        public VcaTask(string name, string typeName, byte typeId)
        {
            Name = name;
            TypeName = typeName;
            TypeId = typeId;
        }

        public string Name { get; }

        public string TypeName { get; }

        public byte TypeId { get; }
    }
}
