using System;
using System.ComponentModel;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Client operation timeouts. Used by the <see cref="EasyDAClient"/> and its inheritor.
    /// </summary>
    /// <remarks>
    /// The default timeout is 1 minute (60,000 ms) for all operation types.
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class EasyDAClientTimeouts
    {
        /// <summary>
        /// All timeouts are in milliseconds and start at 60000, which is one minute.
        /// </summary>
        private int readItemValue = 60000;
        private int writeItemValue = 60000;
        private int getPropertyValue = 60000;
        private int browseServersValue = 60000;
        private int browseNodesValue = 60000;
        private int browseAccessPathsValue = 60000;
        private int browsePropertiesValue = 60000;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EasyDAClientTimeouts()
        {
        }

        /// <summary>
        /// Gets or sets the reading timeout.
        /// </summary>
        public int ReadItem
        {
            get { return readItemValue; }
            set
            {
                // Zero is accepted and only negative values are refused; each setter below follows
                // the same rule, and a rejected value leaves the old timeout unchanged.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                readItemValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the writing timeout.
        /// </summary>
        public int WriteItem
        {
            get { return writeItemValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                writeItemValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the property reading timeout.
        /// </summary>
        public int GetProperty
        {
            get { return getPropertyValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                getPropertyValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the timeout for browsing for server names.
        /// </summary>
        public int BrowseServers
        {
            get { return browseServersValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                browseServersValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the timeout for browsing for node IDs.
        /// </summary>
        public int BrowseNodes
        {
            get { return browseNodesValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                browseNodesValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the timeout for browsing for access paths.
        /// </summary>
        public int BrowseAccessPaths
        {
            get { return browseAccessPathsValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                browseAccessPathsValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the timeout for browsing for properties.
        /// </summary>
        public int BrowseProperties
        {
            get { return browsePropertiesValue; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                browsePropertiesValue = value;
            }
        }
    }
}
