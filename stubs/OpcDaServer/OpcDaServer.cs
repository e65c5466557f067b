// Stand-in for the OPC DA servers that the library's engine connects to through COM on Windows (the
// M-Bus OPC server, ProgID VelnoZa.MBus.2, commands meters and is not rebuilt). Its host, a test or
// the example, defines a server for a ProgID and its items through the public members below; the
// server makes up no values. It answers as an OPC DA server does: reads, writes converted to the
// item's data type, change notifications at each subscription's update rate, browsing by the
// '.'-separated item IDs, the standard item properties, and the OPC error codes.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;

namespace OpcDaStandIn
{
    /// <summary>
    /// An OPC DA server registered under a ProgID, holding the items its host defines.
    /// </summary>
    public sealed class OpcDaServer
    {
        internal const int OPC_E_BADTYPE = unchecked((int)0xC0040004);
        internal const int OPC_E_BADRIGHTS = unchecked((int)0xC0040006);
        internal const int OPC_E_UNKNOWNITEMID = unchecked((int)0xC0040007);
        internal const int OPC_E_INVALID_PID = unchecked((int)0xC0040203);
        internal const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);
        internal const int DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);

        private static readonly Dictionary<string, OpcDaServer> servers = new Dictionary<string, OpcDaServer>(StringComparer.OrdinalIgnoreCase);

        private readonly string progIdValue;
        private readonly SortedDictionary<string, OpcDaItem> items = new SortedDictionary<string, OpcDaItem>(StringComparer.Ordinal);

        private OpcDaServer(string progId)
        {
            progIdValue = progId;
        }

        /// <summary>
        /// Registers a server under the ProgID, or returns the one already registered there.
        /// </summary>
        public static OpcDaServer Define(string progId)
        {
            if (progId == null)
                throw new ArgumentNullException("progId");
            lock (servers)
            {
                OpcDaServer server;
                if (!servers.TryGetValue(progId, out server))
                    servers.Add(progId, server = new OpcDaServer(progId));
                return server;
            }
        }

        /// <summary>Gets the ProgID the server is registered under.</summary>
        public string ProgId
        {
            get { return progIdValue; }
        }

        /// <summary>
        /// Defines a leaf with its item ID (its '.'-separated parts give the branches above it), data
        /// type and access rights. It has no value until the host or a client writes one.
        /// </summary>
        public OpcDaItem DefineItem(string itemId, VarType dataType, DAAccessRights accessRights)
        {
            if (string.IsNullOrEmpty(itemId))
                throw new ArgumentNullException("itemId");
            var item = new OpcDaItem(itemId, dataType, accessRights);
            lock (items)
                items[itemId] = item;
            return item;
        }

        /// <summary>Finds the server registered under the ProgID, as CoCreateInstance would.</summary>
        internal static int Connect(string progId, out OpcDaServer server)
        {
            lock (servers)
                return servers.TryGetValue(progId, out server) ? 0 : REGDB_E_CLASSNOTREG;
        }

        internal int FindItem(string itemId, out OpcDaItem item)
        {
            lock (items)
                return items.TryGetValue(itemId ?? "", out item) ? 0 : OPC_E_UNKNOWNITEMID;
        }

        /// <summary>Reads the item's current value, quality and timestamp.</summary>
        internal int Read(string itemId, out object value, out DAQuality quality, out DateTime timestamp)
        {
            value = null;
            quality = DAQuality.BadNonspecific;
            timestamp = default(DateTime);
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr == 0 && !item.AccessRights.AllowRead)
                hr = OPC_E_BADRIGHTS;
            if (hr == 0)
                item.GetState(out value, out quality, out timestamp);
            return hr;
        }

        /// <summary>
        /// Writes a value, converted to the item's data type. Like an OPC DA 2 write, only the value is
        /// taken: the quality becomes good and the timestamp the time of the write.
        /// </summary>
        internal int Write(string itemId, object value)
        {
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr == 0 && !item.AccessRights.AllowWrite)
                hr = OPC_E_BADRIGHTS;
            object converted = null;
            if (hr == 0 && ChangeType(value, item.DataType, out converted) != 0)
                hr = OPC_E_BADTYPE;
            if (hr == 0)
                item.SetState(converted);
            return hr;
        }

        /// <summary>
        /// The branches and/or leaves under a parent ("" or null for the root), one element per name;
        /// the name filter takes the wildcards * and ?, the data type (0: any) and access rights
        /// (0: any) filters apply to leaves.
        /// </summary>
        internal int Browse(string parentItemId, DABrowseFilter browseFilter, string elementNameFilter,
            VarType dataTypeFilter, DAAccessRights accessRightsFilter, out List<DANodeElement> elements)
        {
            elements = new List<DANodeElement>();
            string prefix = string.IsNullOrEmpty(parentItemId) ? "" : parentItemId + ".";
            var pattern = new Regex("^" + Regex.Escape(elementNameFilter).Replace("\\*", ".*").Replace("\\?", ".") + "$");
            bool parentFound = prefix.Length == 0;
            var children = new SortedDictionary<string, bool[]>(StringComparer.Ordinal);
            lock (items)
            {
                foreach (OpcDaItem item in items.Values)
                {
                    if (!item.ItemId.StartsWith(prefix, StringComparison.Ordinal))
                        continue;
                    parentFound = true;
                    string rest = item.ItemId.Substring(prefix.Length);
                    int dot = rest.IndexOf('.');
                    string name = dot < 0 ? rest : rest.Substring(0, dot);
                    bool[] kind;
                    if (!children.TryGetValue(name, out kind))
                        children.Add(name, kind = new bool[2]);
                    if (dot >= 0)
                        kind[0] = true;
                    else if ((dataTypeFilter == VarType.Empty || item.DataType == dataTypeFilter)
                             && ((int)item.AccessRights & (int)accessRightsFilter) == (int)accessRightsFilter)
                        kind[1] = true;
                }
            }
            if (!parentFound)
                return OPC_E_UNKNOWNITEMID;
            foreach (KeyValuePair<string, bool[]> child in children)
            {
                bool isBranch = child.Value[0], isLeaf = child.Value[1];
                if (elementNameFilter.Length != 0 && !pattern.IsMatch(child.Key))
                    continue;
                if ((browseFilter == DABrowseFilter.Branches && !isBranch) || (browseFilter == DABrowseFilter.Leaves && !isLeaf)
                    || (!isBranch && !isLeaf))
                    continue;
                elements.Add(new DANodeElement(child.Key, prefix + child.Key, isBranch, isLeaf, isBranch));
            }
            return 0;
        }

        internal int GetAccessPaths(string itemId, out string[] accessPaths)
        {
            accessPaths = null;
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr == 0)
                accessPaths = new List<string>(item.AccessPaths).ToArray();
            return hr;
        }

        /// <summary>The standard properties every item has: data type, value, quality, timestamp, access rights.</summary>
        internal int GetProperties(string itemId, out List<DAPropertyElement> properties)
        {
            properties = new List<DAPropertyElement>();
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr != 0)
                return hr;
            properties.Add(new DAPropertyElement(DAPropertyId.DataType, VarType.I2, "", "Item Canonical DataType"));
            properties.Add(new DAPropertyElement(DAPropertyId.Value, item.DataType, "", "Item Value"));
            properties.Add(new DAPropertyElement(DAPropertyId.Quality, VarType.I2, "", "Item Quality"));
            properties.Add(new DAPropertyElement(DAPropertyId.Timestamp, VarType.Date, "", "Item Timestamp"));
            properties.Add(new DAPropertyElement(DAPropertyId.AccessRights, VarType.I4, "", "Item Access Rights"));
            return 0;
        }

        internal int GetPropertyValue(string itemId, DAPropertyId propertyId, out object value)
        {
            value = null;
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr != 0)
                return hr;
            object itemValue;
            DAQuality quality;
            DateTime timestamp;
            item.GetState(out itemValue, out quality, out timestamp);
            switch ((int)propertyId)
            {
                case DAPropertyId.DataType:
                    value = (short)item.DataType;
                    return 0;
                case DAPropertyId.Value:
                    value = itemValue;
                    return 0;
                case DAPropertyId.Quality:
                    value = (short)quality;
                    return 0;
                case DAPropertyId.Timestamp:
                    value = timestamp;
                    return 0;
                case DAPropertyId.AccessRights:
                    value = (int)item.AccessRights;
                    return 0;
                default:
                    return OPC_E_INVALID_PID;
            }
        }

        /// <summary>
        /// Adds the item to a group of its own with the update rate (-1: no periodic updates). The
        /// first update carries the current state; later ones follow each change, at most one an
        /// update period.
        /// </summary>
        internal int Subscribe(string itemId, int updateRate, OpcDaDataCallback callback, out OpcDaGroup group)
        {
            group = null;
            OpcDaItem item;
            int hr = FindItem(itemId, out item);
            if (hr == 0 && !item.AccessRights.AllowRead)
                hr = OPC_E_BADRIGHTS;
            if (hr == 0)
                group = new OpcDaGroup(item, updateRate, callback);
            return hr;
        }

        /// <summary>The server's text for its error codes, as IOPCCommon::GetErrorString gives it.</summary>
        internal static string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case OPC_E_BADTYPE:
                    return "The server cannot convert the data between the specified format and the requested data type.";
                case OPC_E_BADRIGHTS:
                    return "The item's access rights do not allow the operation.";
                case OPC_E_UNKNOWNITEMID:
                    return "The item ID is not defined in the server address space.";
                case OPC_E_INVALID_PID:
                    return "The specified property ID is not valid for the item.";
                case REGDB_E_CLASSNOTREG:
                    return "Class not registered.";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts a value to a data type as VariantChangeType does, with the invariant culture;
        /// VT_EMPTY and VT_VARIANT take the value as it is. Gives DISP_E_TYPEMISMATCH on failure.
        /// </summary>
        internal static int ChangeType(object value, VarType dataType, out object converted)
        {
            converted = value;
            Type type;
            switch ((short)dataType)
            {
                case VarType.Empty:
                case VarType.Variant:
                    return 0;
                case VarType.I1: type = typeof(sbyte); break;
                case VarType.I2: type = typeof(short); break;
                case VarType.I4: case VarType.Int: type = typeof(int); break;
                case VarType.I8: type = typeof(long); break;
                case VarType.UI1: type = typeof(byte); break;
                case VarType.UI2: type = typeof(ushort); break;
                case VarType.UI4: case VarType.UInt: type = typeof(uint); break;
                case VarType.UI8: type = typeof(ulong); break;
                case VarType.R4: type = typeof(float); break;
                case VarType.R8: type = typeof(double); break;
                case VarType.Cy: case VarType.Decimal: type = typeof(decimal); break;
                case VarType.Date: type = typeof(DateTime); break;
                case VarType.BStr: type = typeof(string); break;
                case VarType.Bool: type = typeof(bool); break;
                default:
                    return DISP_E_TYPEMISMATCH;
            }
            try
            {
                converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return 0;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                converted = null;
                return DISP_E_TYPEMISMATCH;
            }
        }
    }

    /// <summary>
    /// A leaf of the server: value, quality and timestamp, data type, access rights and access paths.
    /// </summary>
    public sealed class OpcDaItem
    {
        private readonly List<string> accessPaths = new List<string>();
        private object value;
        private DAQuality quality = DAQuality.WaitingForInitialData;
        private DateTime timestamp = DateTime.UtcNow;
        private int version;

        internal OpcDaItem(string itemId, VarType dataType, DAAccessRights accessRights)
        {
            ItemId = itemId;
            DataType = dataType;
            AccessRights = accessRights;
        }

        public string ItemId { get; private set; }

        public VarType DataType { get; private set; }

        public DAAccessRights AccessRights { get; private set; }

        /// <summary>The item's access paths, which the host may fill.</summary>
        public IList<string> AccessPaths
        {
            get { return accessPaths; }
        }

        /// <summary>
        /// Sets the value from the server's side, as a new reading of the device: converted to the
        /// data type, with good quality and the current time. A value that won't convert throws.
        /// </summary>
        public void SetValue(object newValue)
        {
            object converted;
            if (OpcDaServer.ChangeType(newValue, DataType, out converted) != 0)
                throw new InvalidCastException(OpcDaServer.GetErrorString(OpcDaServer.OPC_E_BADTYPE));
            SetState(converted);
        }

        internal void SetState(object newValue)
        {
            lock (this)
            {
                value = newValue;
                quality = DAQuality.GoodNonspecific;
                timestamp = DateTime.UtcNow;
                version++;
            }
        }

        internal int GetState(out object currentValue, out DAQuality currentQuality, out DateTime currentTimestamp)
        {
            lock (this)
            {
                currentValue = value;
                currentQuality = quality;
                currentTimestamp = timestamp;
                return version;
            }
        }
    }

    /// <summary>What the server tells a subscriber: the item's value, quality and timestamp.</summary>
    internal delegate void OpcDaDataCallback(object value, DAQuality quality, DateTime timestamp);

    /// <summary>
    /// A group holding one item, with a timer at the group's update rate that sends the item's state
    /// whenever it has changed since the last update.
    /// </summary>
    internal sealed class OpcDaGroup : IDisposable
    {
        private readonly OpcDaItem item;
        private readonly OpcDaDataCallback callback;
        private readonly Timer timer;
        private int sentVersion = -1;
        private bool removed;

        internal OpcDaGroup(OpcDaItem item, int updateRate, OpcDaDataCallback callback)
        {
            this.item = item;
            this.callback = callback;
            timer = new Timer(Update, null, 0, updateRate);
        }

        internal void SetUpdateRate(int updateRate)
        {
            timer.Change(0, updateRate);
        }

        private void Update(object unused)
        {
            lock (this)
            {
                object value;
                DAQuality quality;
                DateTime timestamp;
                int version = item.GetState(out value, out quality, out timestamp);
                if (removed || version == sentVersion)
                    return;
                sentVersion = version;
                callback(value, quality, timestamp);
            }
        }

        /// <summary>Removes the group; no update follows once this returns.</summary>
        public void Dispose()
        {
            lock (this)
                removed = true;
            timer.Dispose();
        }
    }
}
