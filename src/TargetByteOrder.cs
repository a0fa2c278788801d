#region Using directives


#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// The byte order defines how the bytes are stored in an AUTOSAR resource.
    /// </summary>
    /// <remarks>
    /// Also known in some systems as "endianness".
    /// </remarks>
    public enum TargetByteOrder : byte
    {
        /// <summary>
        /// The MSB of each atomic variable is stored in the first (lower address) characteristic value.
        /// </summary>
        MsbFirst = 0,
        /// <summary>
        /// The MSB of each atomic variable is stored in the last (higher address) characteristic value.
        /// </summary>
        MsbLast = 1,
        /// <summary>
        /// The MSB of each atomic variable is stored in the first (lower address) characteristic value.
        /// </summary>
        /// <remarks>
        /// And in addition two consecutive bytes are stored as a word (2 bytes) with the MSB in the first (lower address) characteristic value: MSW_First.
        /// </remarks>
        MswFirstMsbLast = 2,
        /// <summary>
        /// The MSB of each atomic variable is stored in the last (higher address) characteristic value.
        /// </summary>
        /// <remarks>
        /// And in addition two consecutive bytes are stored as a word (2 bytes) with the MSB in the last (higher address) characteristic value: MSW_Last.
        /// </remarks>
        MswLastMsbFirst = 3,
    }
}
