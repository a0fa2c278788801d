#region Using directives


#endregion


namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Information about scaling
    /// </summary>
    public interface IScalingInfo
    {
        /// <summary>
        /// Scaling name        
        /// </summary>
        string Name { get; }
    }
}
