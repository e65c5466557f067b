namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Enumeration of quality bit choices. Used with the <see cref="DAQualityBits.StateChoice"/> property.
    /// </summary>
    public enum DAQualityChoice
    {
        /// <summary>
        /// Uncertain
        /// </summary>
        Uncertain = 1, 
        /// <summary>
        /// Bad
        /// </summary>
        Bad = 0,
        /// <summary>
        /// Good
        /// </summary>
        Good = 3
    }
}
