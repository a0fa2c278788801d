#region Using directives

using System.Collections.Generic;
using System.Linq;

#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Information about scaling 
    /// </summary>
    public interface ISymbolicScalingInfo : IScalingInfo
    {
        /// <summary>       
        /// Lookup table
        /// </summary>
        Dictionary<double, string> Table { get; }
    }
}
