namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Enumeration of value limitation values.
    /// </summary>
    public enum DALimitChoice
    {
        /// <summary>
        /// The value is ok, it is within the limits.
        /// </summary>
        LimitOk = 0, 
        /// <summary>
        /// The value is lower than a low limit, meaning it is out of limits.
        /// </summary>
        LimitLow = 1,
        /// <summary>
        /// The value is higher than a higher limit, meaning it is out of limits.
        /// </summary>
        LimitHigh = 2,
        /// <summary>
        /// The value is constant.
        /// </summary>
        LimitConst = 3, 
    }
}
