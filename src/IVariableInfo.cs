#region Using directives

using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;

#endregion

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Information about an A2L variable
    /// </summary>
    public interface IVariableInfo
    {
        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Description
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Symbol name
        /// </summary>
        string SymbolName { get; }
        /// <summary>
        /// Identifier for representation in GUI
        /// </summary>
        string DisplayIdentifier { get; }
        /// <summary>
        /// Symbol type
        /// </summary>
        string SymbolType { get; }
        /// <summary>
        /// Base type
        /// </summary>
        BaseTypeEnum BaseType { get; }
        /// <summary>
        /// Array width
        /// </summary>
        int ArrayWidth { get; }
        /// <summary>
        /// Scaling information
        /// </summary>
        IScalingInfo Scaling { get; }
        /// <summary>
        /// Min value
        /// </summary>
        double MinValue { get; }
        /// <summary>
        /// Max value
        /// </summary>
        double MaxValue { get; }
        /// <summary>
        /// Min of weak value
        /// </summary>        
        double MinWeakValue { get; }
        /// <summary>
        /// Max of weak value
        /// </summary>
        double MaxWeakValue { get; }
        /// <summary>
        /// Address
        /// </summary>
        int Address { get; }
        /// <summary>
        /// Offset
        /// </summary>
        int Offset { get; }
        /// <summary>
        /// Unit
        /// </summary>
        string Unit { get; }

        /// <summary>
        /// Variable type, i.e. measurement, characteristic or value block.
        /// </summary>
        VariableTypeInfo VariableType { get; }
    }
}
