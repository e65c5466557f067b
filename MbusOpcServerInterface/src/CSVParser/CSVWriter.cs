/*
 * Turns the model tree back into the comma-separated formats that CSVReader parses. WriteToStream
 * writes a full configuration: a root row, then for each channel its own row, its groups with
 * their devices and tags, and then its channel-level devices with their tags. Every parent row
 * therefore comes before its children, as Parse requires. Cells go to the same fixed columns that
 * Parse reads, and a null cell is written as nothing between commas. The template and ModBus
 * writers produce the other two formats, and each writer closes the stream it was given.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MbusOpcServerInterface.CSVParser
{

    public class CSVWriter
    {

        /// <summary>
        /// Renders the full configuration as text. WriteToStream closes the StringWriter, and the
        /// collected text is read from it afterwards.
        /// </summary>
        public static string WriteToString(OpcServerContainer container)
        {
            StringWriter stream = new StringWriter();
            WriteToStream(stream, container);
            return stream.ToString();
        }

        public static void WriteToStream(TextWriter stream, OpcServerContainer container) {
            RootModel r = container.Root;
            // Root row of 36 cells, with ObjectTag in column 0 and the defaults in columns 8-16,
            // the positions Parse reads for [root].
            string[] row = new string[] {
                r.ObjectTag, null, null, null, null, null, null, null, r.Retries, r.Timeout, r.RestartTime,
                r.Delay, r.CacheLiveTime, r.NrOfTelegrams, r.InitRead, r.SubCode, r.InitSpecial,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null
            };
            // Commas separate the cells, including empty ones, so the column positions stay fixed.
            // Each row ends with CRLF after its last cell.
            for (int i = 0; i < row.Length; i++) {
                WriteItem(stream, row[i]);
                if (i < row.Length - 1)
                    stream.Write(',');
                else {
                    stream.Write('\r');
                    stream.Write('\n');
                }
            }
            foreach (ChannelModel c in container.Root.Channels) {
                // Channel row of 36 cells: name in column 1, description in 7, defaults in 8-16
                // and connection settings in 19-30, with ComPort written as its number.
                row = new string[] {
                    c.ObjectTag, c.ChannelName, null, null, null, null, null, c.Description, c.Retries, c.Timeout, c.RestartTime,
                    c.Delay, c.CacheLiveTime, c.NrOfTelegrams, c.InitRead, c.SubCode, c.InitSpecial, null, null,
                    c.ComMode, c.IpAddress, c.PortNumber, c.ModemName, c.PhoneNumber, c.ComPort.ToString(), c.Baudrate, c.DataBits, c.StopBits, c.Parity, c.FlowControl, c.ReconnectTime,
                    null, null, null, null, null
                };
                for (int i = 0; i < row.Length; i++) {
                    WriteItem(stream, row[i]);
                    if (i < row.Length - 1)
                        stream.Write(',');
                    else {
                        stream.Write('\r');
                        stream.Write('\n');
                    }
                }
                // Groups and their devices are written before the channel-level devices. Parse
                // only needs each parent to come before its children, so this order reads back
                // into the same places.
                List<GroupModel> groupList = c.Groups;
                foreach (GroupModel g in groupList) {
                    // Group row of 26 cells: names in columns 1-2, description in 7 and defaults
                    // in 8-16.
                    row = new string[] {
                        g.ObjectTag, g.ChannelName, g.GroupName, null, null, null, null, g.Description, g.Retries, g.Timeout, g.RestartTime,
                        g.Delay, g.CacheLiveTime, g.NrOfTelegrams, g.InitRead, g.SubCode, g.InitSpecial,
                        null, null, null, null, null, null, null, null, null
                    };
                    for (int i = 0; i < row.Length; i++) {
                        WriteItem(stream, row[i]);
                        if (i < row.Length - 1)
                            stream.Write(',');
                        else {
                            stream.Write('\r');
                            stream.Write('\n');
                        }
                    }
                    List<DeviceModel> deviceList = g.Devices;
                    foreach (DeviceModel d in deviceList) {
                        // Device row of 26 cells with the address in column 19 and the option in
                        // column 24. TemplateDescription is not part of the full configuration.
                        row = new string[] {
                            d.ObjectTag, d.ChannelName, d.GroupName, d.DeviceName, null, null, null, d.Description, d.Retries, d.Timeout, d.RestartTime,
                            d.Delay, d.CacheLiveTime, d.NrOfTelegrams, d.InitRead, d.SubCode, d.InitSpecial, null, null, d.DeviceAddress,
                            null, null, null, null, d.DeviceOption, null
                        };
                        for (int i = 0; i < row.Length; i++) {
                            WriteItem(stream, row[i]);
                            if (i < row.Length - 1)
                                stream.Write(',');
                            else {
                                stream.Write('\r');
                                stream.Write('\n');
                            }
                        }
                        List<TagModel> tagList = d.Tags;
                        foreach (TagModel t in tagList) {
                            // Tag row of 40 cells with the settings in columns 19-37. Columns 38
                            // and 39 stay empty here; the register numbers go out through
                            // WriteToModBusCSV.
                            row = new string[] {
                                t.ObjectTag, t.ChannelName, t.GroupName, t.DeviceName, t.TagName, null, null, t.Description, null, null, null,
                                null, null, null, null, null, null, null, null, t.DataRecord, t.TagType, t.DataType, t.AccessRights, t.Option1,
                                t.Option2, t.Option3, t.PolynomOffset, t.PolynomRatio, t.ScriptFormula, null, null, t.RawZeroScale, t.RawFullScale,
                                t.EngZeroScale, t.EngFullScale, t.DecimalsIfBSTR, t.ExpectedDataType, t.CiDibVib, null, null
                            };
                            for (int i = 0; i < row.Length; i++) {
                                WriteItem(stream, row[i]);
                                if (i < row.Length - 1)
                                    stream.Write(',');
                                else {
                                    stream.Write('\r');
                                    stream.Write('\n');
                                }
                            }
                        }
                    }
                }
                // Devices held directly by the channel, written in the same 26-cell layout. An
                // empty GroupName makes Parse place them at channel level, and so does a group
                // name that matches no group of the channel.
                List<DeviceModel> devlist = c.Devices;
                foreach (DeviceModel d in devlist) {
                    row = new string[] {
                            d.ObjectTag, d.ChannelName, d.GroupName, d.DeviceName, null, null, null, d.Description, d.Retries, d.Timeout, d.RestartTime,
                            d.Delay, d.CacheLiveTime, d.NrOfTelegrams, d.InitRead, d.SubCode, d.InitSpecial, null, null, d.DeviceAddress,
                            null, null, null, null, d.DeviceOption, null
                    };
                    for (int i = 0; i < row.Length; i++) {
                        WriteItem(stream, row[i]);
                        if (i < row.Length - 1)
                            stream.Write(',');
                        else {
                            stream.Write('\r');
                            stream.Write('\n');
                        }
                    }
                    List<TagModel> tagList = d.Tags;
                    foreach (TagModel t in tagList) {
                        row = new string[] {
                            t.ObjectTag, t.ChannelName, t.GroupName, t.DeviceName, t.TagName, null, null, t.Description, null, null, null,
                            null, null, null, null, null, null, null, null, t.DataRecord, t.TagType, t.DataType, t.AccessRights, t.Option1,
                            t.Option2, t.Option3, t.PolynomOffset, t.PolynomRatio, t.ScriptFormula, null, null, t.RawZeroScale, t.RawFullScale,
                            t.EngZeroScale, t.EngFullScale, t.DecimalsIfBSTR, t.ExpectedDataType, t.CiDibVib, null, null
                         };
                            for (int i = 0; i < row.Length; i++) {
                                WriteItem(stream, row[i]);
                                if (i < row.Length - 1)
                                    stream.Write(',');
                                else {
                                    stream.Write('\r');
                                    stream.Write('\n');
                                }
                            }
                    }
                }
            }
            stream.Close();
        }

        /// <summary>
        /// Null writes nothing, leaving an empty cell. A value containing a quote, comma, CR or LF
        /// is wrapped in quotes with its inner quotes doubled, so a"b,c becomes "a""b,c", the form
        /// CsvStream reads back. Other values are written as they are, including leading spaces,
        /// which the reader then drops.
        /// </summary>
        private static void WriteItem(TextWriter stream, object item) {
            if (item == null)
                return;
            string s = item.ToString();
            if (s.IndexOfAny("\",\n\r".ToCharArray()) > -1)
                stream.Write("\"" + s.Replace("\"", "\"\"") + "\"");
            else
                stream.Write(s);
        }
        /// <summary>
        /// Writes one device and its tags as a template. Channel and group cells are left empty, so
        /// ParseTemplate reads them as empty strings. The device row carries TemplateDescription in
        /// column 25. Each tag row of 46 cells holds ModBusRegister and ModBusRegisterLength in
        /// columns 38 and 39, which ParseTemplate reads back in a ModBus application.
        /// </summary>
        public static void WriteDeviceCsvTemplateToStream(DeviceModel dm, TextWriter stream) {
            string[] row = new string[] {
                    dm.ObjectTag, null, null, dm.DeviceName, null, null, null, dm.Description, dm.Retries, dm.Timeout, dm.RestartTime,
                    dm.Delay, dm.CacheLiveTime, dm.NrOfTelegrams, dm.InitRead, dm.SubCode, dm.InitSpecial, null, null, dm.DeviceAddress,
                    null, null, null, null, dm.DeviceOption, dm.TemplateDescription
                };
            for (int i = 0; i < row.Length; i++) {
                WriteItem(stream, row[i]);
                if (i < row.Length - 1)
                    stream.Write(',');
                else {
                    stream.Write('\r');
                    stream.Write('\n');
                }
            }
            List<TagModel> tagList = dm.Tags;
            foreach (TagModel t in tagList) {
                row = new string[] {
                        t.ObjectTag, null, null, t.DeviceName, t.TagName, null, null, t.Description, null, null, null,
                        null, null, null, null, null, null, null, null, t.DataRecord, t.TagType, t.DataType, t.AccessRights, t.Option1,
                        t.Option2, t.Option3, t.PolynomOffset, t.PolynomRatio, t.ScriptFormula, null, null, t.RawZeroScale, t.RawFullScale,
                        t.EngZeroScale, t.EngFullScale, t.DecimalsIfBSTR, t.ExpectedDataType, t.CiDibVib, t.ModBusRegister, t.ModBusRegisterLength,
                        null, null, null, null, null, null
                };
                for (int i = 0; i < row.Length; i++) {
                    WriteItem(stream, row[i]);
                    if (i < row.Length - 1)
                        stream.Write(',');
                    else {
                        stream.Write('\r');
                        stream.Write('\n');
                    }
                }
            }
            stream.Close();
        }
        /// <summary>
        /// Writes one [item] row per tag in the container: register, register length and the item
        /// path Channel.Group_Device.Tag, or Channel.Device.Tag without a group. This is the same
        /// form ParseModBusCSV matches on. A tag with no register gets empty cells.
        /// </summary>
        public static void WriteToModBusCSV(TextWriter stream, OpcServerContainer container) {
            List<TagModel> tags = container.GetAllTags();
            foreach (TagModel t in tags) {
                string[] row = new string[] {
                    "[item]", t.ModBusRegister, t.ModBusRegisterLength, t.ChannelName + "." + t.GroupName + (t.GroupName == ""?"":"_") + t.DeviceName + "." + t.TagName
                };
                for (int i = 0; i < row.Length; i++) {
                    WriteItem(stream, row[i]);
                    if (i < row.Length - 1)
                        stream.Write(',');
                    else {
                        stream.Write('\r');
                        stream.Write('\n');
                    }
                }
            }
            stream.Close();
        }
    }
}
