#region Using directives


#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// alignment of target bit
    /// </summary>
    public enum TargetAlignment : byte
    {
        /// <summary>
        /// auto
        /// </summary>
        Auto = 0,
        /// <summary>
        /// one byte
        /// </summary>
        OneByte = 1,
        /// <summary>
        /// two bytes
        /// </summary>
        TwoBytes = 2,
        /// <summary>
        /// four bytes
        /// </summary>
        FourBytes = 4,
        /// <summary>
        /// eight bytes
        /// </summary>
        EightBytes = 8,
        /// <summary>
        /// sixteen bytes
        /// </summary>
        SixteenBytes = 16,
    }
}
