// Stand-in for the script part of the maker's VCA configuration (Vcs.VidosLite): the rule script text.
namespace Vcs.VidosLite
{
    public class VcaScriptTag
    {
        public VcaScriptTag(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
