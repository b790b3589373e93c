namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Types used to determine how object environment lighting
    /// </summary>
    public enum InverseType
    {
        /// <summary>
        /// Zero is the default value for unset fields.
        /// </summary>
        no = 0, // no light needed, will not become inverse
        yes, // inverse lighting if included
        only // inverse lighting only, cannot be seen using normal lighting
    }
}
