#region Using directives

using System;

#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Public property definition class to represent target base type.
    /// </summary>
    public class TargetType
    {
        #region Public

        /// <summary>
        /// Constructor for TargetType
        /// </summary>
        /// <param name="kind"> target type's type ID</param>
        public TargetType(TargetTypeKind kind)
        {
            // Description starts as an empty string so readers never see null, even when the
            // configuration file has no Description parameter.
            Description = "";
            // TypeKind is fixed at construction and is the key under which the reader stores this
            // type.
            TypeKind = kind;
        }

        /// <summary>
        /// target type's type ID
        /// </summary>
        public TargetTypeKind TypeKind { get; private set; }

        /// <summary>
        /// description of target type
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// number of bits in target type
        /// </summary>
        public uint NumberOfBits { get; set; }
        
        /// <summary>
        /// data type name in code
        /// </summary>
        public String CodedType { get; set; }
        /// <summary>
        /// minimum value of target type
        /// </summary>
        public double Min { get; set; }
        /// <summary>
        /// maximum value of target type
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// target type's alignment
        /// </summary>
        public TargetAlignment Alignment { get; set; }
        
        /// <summary>
        /// byte order of target type
        /// </summary>
        public TargetByteOrder ByteOrder { get; set; }
        /// <summary>
        /// flag whether target type is atomic accessible
        /// </summary>
        public bool IsAtomicAccessible { get; set; }
        #endregion
    }
}
