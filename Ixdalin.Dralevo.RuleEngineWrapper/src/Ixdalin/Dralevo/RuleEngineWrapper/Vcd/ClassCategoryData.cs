namespace Ixdalin.Dralevo.RuleEngineWrapper.Vcd
{
    public partial struct ClassCategoryData
    {
        /// <summary>
        /// The display name of a class of an attribute; the metadata carries ids only.
        /// </summary>
        public static string GetNameById(uint attributeId, ushort classId)
        {
            return "Class " + classId;
        }
    }
}
