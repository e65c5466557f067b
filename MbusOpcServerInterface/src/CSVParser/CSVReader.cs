/*
 * Reads the comma-separated configuration formats into the model tree of an OpcServerContainer. A
 * private tokenizer splits a TextReader into rows of string cells, handling quoted cells, doubled
 * quotes and CR, LF or CRLF line ends. Parse reads a full configuration and dispatches each row on
 * its lowercased first cell to build root, channel, group, device and tag models from fixed column
 * positions. ParseTemplate builds a single device with its tags, and ParseModBusCSV only copies
 * register numbers onto tags already in the container. Parse records its outcome in a static flag
 * that all callers share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MbusOpcServerInterface.CSVParser
{
    class CSVReader
    {
        
        /// <summary>
        /// Result of the most recent Parse call, shared by every caller because it is static. It
        /// starts false, and an empty input leaves it unchanged because Parse returns before
        /// setting it.
        /// </summary>
        private static bool readSucess;
        public static bool ReadSucess { get { return readSucess; } }
        /// <summary>
        /// Tokenizer that reads from a TextReader 4096 characters at a time. pos and length mark
        /// the unread part of buffer, and the EOL and EOS flags carry end of line and end of stream
        /// from one call to the next.
        /// </summary>
        private class CsvStream
        {
            private char[] buffer = new char[4096];
            private TextReader stream;
            private bool EOS;
            private bool EOL;
            private int pos;
            private int length;

            public CsvStream(TextReader s)
            {
                this.stream = s;
            }

            /// <summary>
            /// Collects cells until GetNextItem returns null, which happens at the end of a line or
            /// of the stream. A blank line yields a one-cell row holding an empty string, so only
            /// the end of the stream returns null. Example: the input a,,"b" followed by CRLF gives
            /// the cells a, empty and b.
            /// </summary>
            public string[] GetNextRow()
            {
                List<string> row = new List<string>();
                while (true)
                {
                    string item = GetNextItem();
                    if (item == null)
                    {
                        if (row.Count > 0) return row.ToArray();
                        return null;
                    }
                    row.Add(item);
                }
            }

            /// <summary>
            /// Reads one cell. A pending EOL left by the previous cell is consumed first and
            /// returns null, which ends the row. Leading spaces are skipped. An opening quote
            /// switches to quoted mode, where commas and line breaks are kept as text and a doubled
            /// quote appends one quote. A lone quote closes the quoted part (isquote), after which
            /// a comma or line break ends the cell again.
            /// </summary>
            private string GetNextItem()
            {
                if (EOL)
                {
                    EOL = false;
                    return null;
                }
                bool inQuotes = false;
                bool start = true;
                bool isquote = false;
                StringBuilder buf = new StringBuilder();
                while (true)
                {
                    char c = GetNextChar(true);
                    // At end of stream a partial cell is still returned, but an empty one gives
                    // null. So a comma as the very last character of the input, with no line break
                    // after it, adds no empty last cell: a, at the end reads as the single cell a.
                    if (EOS)
                    {
                        if (buf.Length > 0) return buf.ToString();
                        return null;
                    }
                    if (isquote || !inQuotes)
                    {
                        // Commas split cells outside quotes and after a closing quote.
                        if (c == ',') return buf.ToString();
                    }
                    if (start || isquote || !inQuotes)
                    {
                        if (c == '\n' || c == '\r')
                        {
                            // The cell is returned now. The next call sees EOL and returns null,
                            // which closes the row.
                            EOL = true;
                            // A CR followed by LF is consumed as one line end. The peek leaves any
                            // other following character unread.
                            if (c == '\r' && GetNextChar(false) == '\n') GetNextChar(true);
                            return buf.ToString();
                        }
                    }
                    // Only spaces before the first real character are dropped; spaces inside or
                    // after a value are kept, so " x " reads as "x ".
                    if (start && c == ' ') continue;
                    if (start && c == '"')
                    {
                        inQuotes = true;
                        start = false;
                        continue;
                    }
                    // The first non-space, non-quote character makes the cell unquoted. Any later
                    // quote in it is then appended as plain text.
                    if (start)
                    {
                        start = false;
                        buf.Append(c);
                        continue;
                    }
                    if (c == '"' && inQuotes != false)
                    {
                        // Peeks without consuming. Two quotes in a row inside quotes stand for one
                        // quote character, so "a""b" reads as a"b.
                        if (GetNextChar(false) == '"')
                        {
                            buf.Append(GetNextChar(true));
                        }
                        else
                        {
                            // Closing quote. The quote itself is dropped, and characters after it
                            // up to the next comma or line break are still appended, so "ab"c
                            // reads as abc.
                            isquote = true;
                        }
                    }
                    else
                    {
                        buf.Append(c);
                    }
                }
            }

            /// <summary>
            /// Returns the next character, advancing only when eat is true, and refills buffer from
            /// the reader once it is used up. When the reader has nothing left, it sets EOS and
            /// returns '\0'; callers check EOS rather than the returned character.
            /// </summary>
            private char GetNextChar(bool eat)
            {
                if (pos >= length)
                {
                    // ReadBlock fills the buffer as far as the reader allows, and only a return of
                    // 0 means the reader is exhausted.
                    length = stream.ReadBlock(buffer, 0, buffer.Length);
                    if (length == 0)
                    {
                        EOS = true;
                        return '\0';
                    }
                    pos = 0;
                }
                if (eat)
                    return buffer[pos++];
                return buffer[pos];
            }
        }

        /// <summary>
        /// Builds the container's model tree from a full configuration CSV. Rows are handled in
        /// file order, and each row names its parents by channel and group name. So a channel row
        /// has to come before its groups and devices, a group row before its devices, and a device
        /// row before its tags. Any exception, such as a duplicate name or a row too short for the
        /// columns read, stops the load. It then shows the error with the row number, clears the
        /// container and sets ReadSucess to false.
        /// </summary>
        public static void Parse(TextReader stream, OpcServerContainer container)
        {
            CsvStream csv = new CsvStream(stream);
            // Starts from the container's current root; a [root] row replaces it.
            RootModel root = container.Root;
            string[] row = csv.GetNextRow();
            if (row == null)
            {
                return;
            }
            // line counts rows, not physical lines. A quoted cell containing a line break
            // therefore makes the reported number lower than the line in the file.
            int line = 1;
            try
            {
                // line advances together with each new row.
                for (; row != null; row = csv.GetNextRow(), ++line)
                {

                    // The first cell picks the record type, ignoring case. Rows with any other
                    // first cell are skipped, including blank lines, which arrive as a single
                    // empty cell.
                    switch (row[0].ToString().ToLower())
                    {

                        // Puts a new root with the global defaults from columns 8-16 into the
                        // container. Each channel row attaches to whichever root is current when
                        // it is read.
                        case "[root]":
                            root = new RootModel();
                            root.ObjectTag = row[0];
                            root.Retries = row[8];
                            root.Timeout = row[9];
                            root.RestartTime = row[10];
                            root.Delay = row[11];
                            root.CacheLiveTime = row[12];
                            root.NrOfTelegrams = row[13];
                            root.InitRead = row[14];
                            root.SubCode = row[15];
                            root.InitSpecial = row[16];
                            container.Root = root;
                            break;

                        // Channel rows carry the channel defaults in columns 8-16 and the
                        // connection settings in columns 19-30.
                        case "[channel]":
                            ChannelModel cm = new ChannelModel();
                            cm.ObjectTag = row[0];
                            cm.ChannelName = row[1];
                            cm.Description = row[7];
                            cm.Retries = row[8];
                            cm.Timeout = row[9];
                            cm.RestartTime = row[10];
                            cm.Delay = row[11];
                            cm.CacheLiveTime = row[12];
                            cm.NrOfTelegrams = row[13];
                            cm.InitRead = row[14];
                            cm.SubCode = row[15];
                            cm.InitSpecial = row[16];
                            cm.ComMode = row[19];
                            cm.IpAddress = row[20];
                            cm.PortNumber = row[21];
                            cm.ModemName = row[22];
                            cm.PhoneNumber = row[23];
                            try
                            {
                                // An empty or non-numeric COM port cell becomes 0 instead of
                                // stopping the load.
                                cm.ComPort = Int32.Parse(row[24]);
                            }
                            catch
                            {
                                cm.ComPort = 0;
                            }
                            cm.Baudrate = row[25];
                            cm.DataBits = row[26];
                            cm.StopBits = row[27];
                            cm.Parity = row[28];
                            cm.FlowControl = row[29];
                            cm.ReconnectTime = row[30];
                            if (root == null)
                                root = new RootModel();
                            // Channel names are unique within a root. A repeated name stops the
                            // whole load through the outer catch.
                            if (root.ContainsChannel(cm.ChannelName))
                            {
                                throw new Exception("There's already a channel with the name: " + cm.ChannelName);
                            }
                            root.PutChannel(cm.ChannelName, cm);
                            break;

                        // A group row needs its channel, named in column 1, to have been read
                        // already.
                        case "[group]":
                            GroupModel cgrm = new GroupModel();
                            cgrm.ObjectTag = row[0];
                            cgrm.ChannelName = row[1];
                            cgrm.GroupName = row[2];
                            cgrm.Description = row[7];
                            cgrm.Retries = row[8];
                            cgrm.Timeout = row[9];
                            cgrm.RestartTime = row[10];
                            cgrm.Delay = row[11];
                            cgrm.CacheLiveTime = row[12];
                            cgrm.NrOfTelegrams = row[13];
                            cgrm.InitRead = row[14];
                            cgrm.SubCode = row[15];
                            cgrm.InitSpecial = row[16];
                            // Group names are unique within one channel.
                            if (root.GetChannel(cgrm.ChannelName).ContainsGroup(cgrm.GroupName))
                            {
                                throw new Exception("There's already a group with the name: " + cgrm.GroupName);
                            }
                            else
                            {
                                root.GetChannel(cgrm.ChannelName).PutGroup(cgrm.GroupName, cgrm);
                            }
                            break;

                        case "[device]":
                            DeviceModel cdm = new DeviceModel();
                            cdm.ObjectTag = row[0];
                            cdm.ChannelName = row[1];
                            cdm.GroupName = row[2];
                            cdm.DeviceName = row[3];
                            cdm.Description = row[7];
                            cdm.Retries = row[8];
                            cdm.Timeout = row[9];
                            cdm.RestartTime = row[10];
                            cdm.Delay = row[11];
                            cdm.CacheLiveTime = row[12];
                            cdm.NrOfTelegrams = row[13];
                            cdm.InitRead = row[14];
                            cdm.SubCode = row[15];
                            cdm.InitSpecial = row[16];
                            cdm.DeviceAddress = row[19];
                            cdm.DeviceOption = row[24];
                            // An empty group cell in column 2 places the device directly under the
                            // channel.
                            if (cdm.GroupName == "")
                            {
                                // Here the name is checked only among the channel's own devices,
                                // so the same device name may also exist inside a group.
                                if (root.GetChannel(cdm.ChannelName).ContainsDevice(cdm.DeviceName))
                                {
                                    throw new Exception("There's already a device with the name: " + cdm.DeviceName);
                                }
                                else
                                {
                                    root.GetChannel(cdm.ChannelName).PutDevice(cdm.DeviceName, cdm);
                                }
                            }
                            else
                            {
                                // A group name that matches no group in the channel falls back to
                                // channel level. GroupName is then cleared, so the writers treat
                                // the device as ungrouped. Example: device D naming group X in a
                                // channel without X is stored under the channel with GroupName "".
                                if (root.GetChannel(cdm.ChannelName).ContainsGroup(cdm.GroupName))
                                {
                                    if (root.GetChannel(cdm.ChannelName).GetGroup(cdm.GroupName).ContainsDevice(cdm.DeviceName))
                                    {
                                        throw new Exception("There's already a device with the name: " + cdm.DeviceName);
                                    }
                                    else
                                    {
                                        root.GetChannel(cdm.ChannelName).GetGroup(cdm.GroupName).PutDevice(cdm.DeviceName, cdm);
                                    }
                                }
                                else
                                {
                                    if (root.GetChannel(cdm.ChannelName).ContainsDevice(cdm.DeviceName))
                                    {
                                        throw new Exception("There's already a device with the name: " + cdm.DeviceName);
                                    }
                                    else
                                    {
                                        root.GetChannel(cdm.ChannelName).PutDevice(cdm.DeviceName, cdm);
                                        cdm.GroupName = "";
                                    }
                                }
                            }
                            break;

                        // Tag settings come from columns 19-37. Columns 38 and 39 are not read
                        // here; ParseModBusCSV sets register numbers later.
                        case "[tag]":
                            TagModel ctm = new TagModel();
                            ctm.ObjectTag = row[0];
                            ctm.ChannelName = row[1];
                            ctm.GroupName = row[2];
                            ctm.DeviceName = row[3];
                            ctm.TagName = row[4];
                            ctm.Description = row[7];
                            ctm.DataRecord = row[19];
                            ctm.TagType = row[20];
                            ctm.DataType = row[21];
                            ctm.AccessRights = row[22];
                            ctm.Option1 = row[23];
                            ctm.Option2 = row[24];
                            ctm.Option3 = row[25];
                            ctm.PolynomOffset = row[26];
                            ctm.PolynomRatio = row[27];
                            ctm.ScriptFormula = row[28];
                            ctm.RawZeroScale = row[31];
                            ctm.RawFullScale = row[32];
                            ctm.EngZeroScale = row[33];
                            ctm.EngFullScale = row[34];
                            ctm.DecimalsIfBSTR = row[35];
                            ctm.ExpectedDataType = row[36];
                            ctm.CiDibVib = row[37];

                            // The tag's device is found by the same rule as for devices. No group
                            // means a channel-level device. An unknown group falls back to the
                            // channel-level device of that name, and the tag's GroupName is
                            // cleared to match that device.
                            if (ctm.GroupName == "")
                            {
                                if (root.GetChannel(ctm.ChannelName).GetDevice(ctm.DeviceName).ContainsTag(ctm.TagName))
                                {
                                    throw new Exception("There's already a tag with the name: " + ctm.TagName);
                                }
                                else
                                {
                                    root.GetChannel(ctm.ChannelName).GetDevice(ctm.DeviceName).PutTag(ctm.TagName, ctm);
                                }
                            }
                            else
                            {
                                if (root.GetChannel(ctm.ChannelName).ContainsGroup(ctm.GroupName))
                                {
                                    if (root.GetChannel(ctm.ChannelName).GetGroup(ctm.GroupName).GetDevice(ctm.DeviceName).ContainsTag(ctm.TagName))
                                    {
                                        throw new Exception("There's already a tag with the name: " + ctm.TagName);
                                    }
                                    else
                                    {
                                        root.GetChannel(ctm.ChannelName).GetGroup(ctm.GroupName).GetDevice(ctm.DeviceName).PutTag(ctm.TagName, ctm);
                                    }
                                }
                                else
                                {
                                    if (root.GetChannel(ctm.ChannelName).GetDevice(ctm.DeviceName).ContainsTag(ctm.TagName))
                                    {
                                        throw new Exception("There's already a tag with the name: " + ctm.TagName);
                                    }
                                    else
                                    {
                                        root.GetChannel(ctm.ChannelName).GetDevice(ctm.DeviceName).PutTag(ctm.TagName, ctm);
                                        ctm.GroupName = "";
                                    }
                                }
                            }
                            break;
                    }
                }
                // Reached only when every row was stored without an exception.
                readSucess = true;
            }
            catch (Exception ee)
            {
                readSucess = false;
                Dialogs.ShowError("Error in csv on line " + line + ", this error was received during runtime: " + ee.Message);
                container.Clear();
            }
            // Reached on both the success path and the failure path.
            stream.Close();
        }

        /// <summary>
        /// Reads a device template into a new DeviceModel and hands it back through device. Every
        /// tag row is added to that one model, whether it comes before or after the [device] row.
        /// The caller's device is replaced only if a [device] row exists; without one, the tags are
        /// read and then discarded.
        /// </summary>
        public static void ParseTemplate(TextReader stream, ref DeviceModel device, int modBusOffset) {
            CsvStream csv = new CsvStream(stream);
            string[] row = csv.GetNextRow();
            if (row == null) {
                return;
            }
            DeviceModel dm = new DeviceModel();
            for (; row != null; row = csv.GetNextRow()) {
                switch (row[0].ToString().ToLower()) {
                    case "[device]":
                        dm.ObjectTag = row[0];
                        dm.ChannelName = row[1];
                        dm.GroupName = row[2];
                        dm.DeviceName = row[3];
                        dm.Description = row[7];
                        dm.Retries = row[8];
                        dm.Timeout = row[9];
                        dm.RestartTime = row[10];
                        dm.Delay = row[11];
                        dm.CacheLiveTime = row[12];
                        dm.NrOfTelegrams = row[13];
                        dm.InitRead = row[14];
                        dm.SubCode = row[15];
                        dm.InitSpecial = row[16];
                        dm.DeviceAddress = row[19];
                        dm.DeviceOption = row[24];
                        // Column 25 holds the template description, which Parse does not read for
                        // devices.
                        dm.TemplateDescription = row[25];
                        
                        // Each [device] row assigns the same dm object, so a second [device] row
                        // overwrites its fields rather than starting a new device.
                        device = dm;
                        break;
                    case "[tag]":
                        TagModel tm = new TagModel();
                        tm.ObjectTag = row[0];
                        tm.ChannelName = row[1];
                        tm.GroupName = row[2];
                        tm.DeviceName = row[3];
                        tm.TagName = row[4];
                        tm.Description = row[7];
                        tm.DataRecord = row[19];
                        tm.TagType = row[20];
                        tm.DataType = row[21];
                        tm.AccessRights = row[22];
                        tm.Option1 = row[23];
                        tm.Option2 = row[24];
                        tm.Option3 = row[25];
                        tm.PolynomOffset = row[26];
                        tm.PolynomRatio = row[27];
                        tm.ScriptFormula = row[28];
                        tm.RawZeroScale = row[31];
                        tm.RawFullScale = row[32];
                        tm.EngZeroScale = row[33];
                        tm.EngFullScale = row[34];
                        tm.DecimalsIfBSTR = row[35];
                        tm.ExpectedDataType = row[36];
                        tm.CiDibVib = row[37];
                        if (ApplicationModel.IsModBus) {
                            // Registers are read only when the register column 38 is non-empty.
                            // A row with fewer than 40 cells or non-numeric values leaves the
                            // register unset and is ignored silently.
                            if (row[38] != "") {
                                try {
                                    // The stored register is the template value plus modBusOffset,
                                    // so 10 with an offset of 100 gives "110". The length in
                                    // column 39 is copied without shifting. If the register parses
                                    // but the length does not, the register stays set and the
                                    // length keeps its previous value.
                                    int register = Int32.Parse(row[38]) + modBusOffset;
                                    tm.ModBusRegister = register.ToString();
                                    int registerLength = Int32.Parse(row[39]);
                                    tm.ModBusRegisterLength = registerLength.ToString();
                                } catch { }
                            }
                        }
                        dm.PutTag(tm.TagName, tm);
                        break;
                }
            }
            stream.Close();
        }

        /// <summary>
        /// Copies ModBus register numbers from an item list onto tags already in the container; it
        /// creates no tags. Each [item] row holds a register, a register length and an item path,
        /// and the path is matched against a path built from each tag's names. Items with no
        /// matching tag are ignored.
        /// </summary>
        public static void ParseModBusCSV(TextReader stream, OpcServerContainer container) {
            CsvStream csv = new CsvStream(stream);
            string[] row = csv.GetNextRow();
            if (row == null) {
                return;
            }
            // The tag list is collected once, before any rows are read.
            List<TagModel> allTags = container.GetAllTags();
            while (row != null) {
                switch (row[0].ToString().ToLower()) {
                    case "[item]":
                        string register = row[1];
                        string registerLength = row[2];
                        string itemPath = row[3];
                        if (allTags.Count > 0) {
                            // The path has the form Channel.Group_Device.Tag, or
                            // Channel.Device.Tag when the tag has no group, which is the form
                            // WriteToModBusCSV writes. Example: channel C1, group G, device D and
                            // tag T give C1.G_D.T.
                            IEnumerable<TagModel> tagQuery = allTags.Where(t => (t.ChannelName + "." + t.GroupName + (t.GroupName == "" ? "" : "_") + t.DeviceName + "." + t.TagName) == itemPath);
                            if (tagQuery != null && tagQuery.Count() > 0) {
                                // Single throws when two tags produce the same path, and nothing
                                // in this method catches that exception.
                                TagModel sTag = tagQuery.Single<TagModel>();
                                sTag.ModBusRegister = register;
                                sTag.ModBusRegisterLength = registerLength;
                            }
                        }
                        
                        break;
                }
                row = csv.GetNextRow();
            }
            stream.Close();
        }
    }
}
