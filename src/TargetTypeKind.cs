#region Using directives

using System;

#endregion

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Kind of target type
    /// </summary>
    public enum TargetTypeKind
    {
        /// <summary>
        /// IDL-Key:     XCP_INT8
        /// </summary>
        Int8,
        /// <summary>
        /// IDL-Key:     XCP_BT_UBYTE
        /// </summary>
        UInt8,
        /// <summary>
        /// IDL-Key:     XCP_INT16
        /// </summary>
        Int16,
        /// <summary>
        /// IDL-Key:     XCP_BT_UWORD
        /// </summary>
        UInt16,
        /// <summary>
        /// IDL-Key:     XCP_INT32
        /// </summary>
        Int32,
        /// <summary>
        /// IDL-Key:     XCP_BT_ULONG
        /// </summary>
        UInt32,
        /// <summary>
        /// IDL-Key:     XCP_BT_FLOAT32_IEEE
        /// </summary>
        Float32,
        /// <summary>
        /// IDL-Key:     XCP_BT_FLOAT64_IEEE
        /// </summary>
        Float64,
        /// <summary>
        /// IDL-Key:     XCP_BOOLEAN
        /// </summary>
        Bool,
        /// <summary>
        /// IDL-Key:     XCP_RECORD_START
        /// </summary>
        Struct,
    }    
}
