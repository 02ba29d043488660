namespace Ixdalin.Dralevo.RuleEngineWrapper.Vcd
{
    public sealed partial class Attribute
    {
        /// <summary>
        /// The display name of an attribute id; the metadata carries ids only.
        /// </summary>
        public static string GetNameById(uint attributeId)
        {
            return "Attribute " + attributeId;
        }
    }
}
