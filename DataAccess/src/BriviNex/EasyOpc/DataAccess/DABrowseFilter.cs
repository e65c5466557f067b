namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Variable browse filter.
    /// </summary>
    public enum DABrowseFilter
    {
        /// <summary>
        /// Returns only leaves (variables) that match the specified filter criteria
        /// </summary>
        Leaves = 3,
        /// <summary>
        /// Returns only parent layers
        /// </summary>
        Branches = 2,
        /// <summary>
        /// Returns all elements that match the filter criteria
        /// </summary>
        All = 1,
        /// <summary>
        /// Returns nothing
        /// </summary>
        None = 0, 
    }
}
