// Stand-in for the rule script reader of the maker's VCA library (Vcs.VidosLite). A task starts
// with a header line: //@Task T:<type id> V:<version> I:<task id> "<name>" {
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Vcs.VidosLite
{
    public static class VcaScript
    {
        private static readonly Regex TaskHeader = new Regex(@"//@Task\s+T:(\d+)\s+V:\d+\s+I:(\d+)\s+""([^""]*)""");

        /// <summary>
        /// The task types this stand-in knows by name; every other type is "Task undefined".
        /// </summary>
        private static readonly Dictionary<byte, string> TypeNames = new Dictionary<byte, string> { [1] = "Object in field" };

        /// <summary>
        /// The script's tasks by task id.
        /// </summary>
        public static Dictionary<int, VcaTask> GetVCATaskMapping(string script)
        {
            var mapping = new Dictionary<int, VcaTask>();
            foreach (Match match in TaskHeader.Matches(script ?? string.Empty))
            {
                byte typeId = byte.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                int taskId = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                mapping[taskId] = new VcaTask(match.Groups[3].Value, TypeNames.TryGetValue(typeId, out string typeName) ? typeName : "Task undefined", typeId);
            }
            return mapping;
        }
    }
}
