#region Using directives


#endregion

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Information about linear scaling
    /// </summary>
    public interface ILinearScalingInfo : IScalingInfo
    {
        /// <summary>        
        /// Offset
        /// </summary>
        double Offset { get; }
        /// <summary>        
        /// Lsb
        /// </summary>
        double Lsb { get; }
    }    
}
