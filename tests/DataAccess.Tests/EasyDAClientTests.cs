using System;
using System.Collections.Concurrent;
using System.Threading;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;
using OpcDaStandIn;
using Xunit;

namespace DataAccess.Tests
{
    /// <summary>
    /// EasyDAClient as the program uses it (TagReader, TagModel.Write, WriteWindow), against the
    /// stand-in M-Bus OPC server that each test defines.
    /// </summary>
    public class EasyDAClientTests
    {
        private const string ProgId = "VelnoZa.MBus.2";
        private static readonly ServerDescriptor Server = new ServerDescriptor(ProgId);
        /// <summary>
        /// Upper bound for each wait on an ItemChanged event, so a missing event fails the test
        /// instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Energy starts with a value, Volume has none, and Serial is read-only text. The
        /// Group_Meter2 branch gives the browse test a second branch under Channel1. The server is
        /// returned so that a test can add to it.
        /// </summary>
        private static OpcDaServer DefineMeter()
        {
            OpcDaServer server = OpcDaServer.Define(ProgId);
            server.DefineItem("Channel1.Meter1.Energy", VarType.R8, DAAccessRights.Both).SetValue(1520.5);
            server.DefineItem("Channel1.Meter1.Volume", VarType.I4, DAAccessRights.Both);
            server.DefineItem("Channel1.Meter1.Serial", VarType.BStr, DAAccessRights.Readable).SetValue("67890123");
            server.DefineItem("Channel1.Group_Meter2.Energy", VarType.R8, DAAccessRights.Both);
            return server;
        }

        [Fact]
        public void WriteItemValueStoresTheTextInTheItemsType()
        {
            DefineMeter();
            // As TagModel.Write and WriteWindow.WriteToServer do: the text of the box, as it is.
            using (var client = new EasyDAClient())
            {
                client.HoldPeriods.TopicWrite = 9000;
                client.ClientMode.Caller = "MBusOPCServer";
                // The text "42" goes to an I4 item and reads back as the integer 42, so the text
                // is converted to the item's type; text that does not convert is rejected, as the
                // failure test shows.
                client.WriteItemValue(Server, new DAItemDescriptor("Channel1.Meter1.Volume"), "42");

                DAVtq vtq = client.ReadItem(Server, new DAItemDescriptor("Channel1.Meter1.Volume"));
                Assert.Equal(42, vtq.Value);
                Assert.True(vtq.Quality.IsGood());
            }
        }

        [Fact]
        public void ReadsGiveValueQualityAndTimestampInInputOrderAndTheRequestedType()
        {
            DefineMeter();
            using (var client = new EasyDAClient())
            {
                // Each element may name a requested type: Serial's text is asked for as I4 and
                // Energy's double as BStr, while Volume keeps its own type. The state objects come
                // back in input order, which is how results are matched to requests.
                DAVtqResult[] results = client.ReadMultipleItems(new[]
                {
                    new DAItemArguments(Server, new DAItemDescriptor("Channel1.Meter1.Serial", VarType.I4), "serial"),
                    new DAItemArguments(Server, new DAItemDescriptor("Channel1.Meter1.Volume"), "volume"),
                    new DAItemArguments(Server, new DAItemDescriptor("Channel1.Meter1.Energy", VarType.BStr), "energy"),
                });

                Assert.Equal(new object[] { "serial", "volume", "energy" }, Array.ConvertAll(results, r => r.State));
                Assert.Equal(67890123, results[0].Vtq.Value);
                // No value yet: bad, waiting for initial data.
                Assert.Null(results[1].Vtq.Value);
                Assert.Equal(DAStatusChoice.WaitingForInitialData, results[1].Vtq.Quality.StatusBitField);
                Assert.Equal("1520.5", results[2].Vtq.Value);
                // The timestamp must be a recent UTC time, within the last minute.
                Assert.InRange(results[2].Vtq.Timestamp, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
                // Without a requested type, the value comes back in the item's own type, a double.
                Assert.Equal(1520.5, client.ReadItemValue(Server, "Channel1.Meter1.Energy"));
            }
        }

        [Fact]
        public void SubscriptionsRaiseItemChangedUntilTheyAreUnsubscribed()
        {
            // The Energy item is kept so that the test can change its value and drive change
            // events.
            OpcDaItem energy = DefineMeter().DefineItem("Channel1.Meter1.Energy", VarType.R8, DAAccessRights.Both);
            energy.SetValue(1520.5);
            var events = new BlockingCollection<EasyDAItemChangedEventArgs>();
            var context = new CountingContext();
            EasyDAItemChangedEventArgs e;
            using (var client = new EasyDAClient())
            {
                // TagReader.beginMonitor's settings, then its subscription of all tags at once.
                EasyDAClient.ClientParameters.ServerStatusCheckPeriod = 2000;
                EasyDAClient.MachineParameters.MachineReconnectDelay = 2000;
                EasyDAClient.EngineParameters.MaxTopicAge = 100;
                client.ClientMode.AllowSynchronousMethod = true;
                client.ClientMode.Isolated = true;
                client.HoldPeriods.ServerDetach = 0;
                client.Timeouts.ReadItem = 60000;
                client.UpdateRates.ReadAutomatic = 10000;
                client.ClientMode.Caller = "MBusOPCServer";
                // Events are posted through this context, which counts each post so the total can
                // be checked at the end.
                client.SynchronizationContext = context;
                client.ItemChanged += (sender, args) => events.Add(args);
                HandleResult[] handles = client.SubscribeMultipleItems(new[]
                {
                    new DAItemGroupArguments(Server, new DAItemDescriptor("Channel1.Meter1.Energy"), new DAGroupParameters(20), "energy"),
                    new DAItemGroupArguments(Server, new DAItemDescriptor("Channel1.Meter1.Volume"), new DAGroupParameters(20), "volume"),
                });

                // The first update of each item: its state, with the subscription's handle and state.
                for (int i = 0; i < 2; i++)
                {
                    Assert.True(events.TryTake(out e, Wait));
                    // The two first updates may arrive in either order, so the state tells which
                    // handle and value to expect: Energy has 1520.5 and Volume has no value yet.
                    bool isEnergy = "energy".Equals(e.State);
                    Assert.Equal(isEnergy ? handles[0].Handle : handles[1].Handle, e.Handle);
                    Assert.Equal(isEnergy ? (object)1520.5 : null, e.Vtq.Value);
                }
                // A new value on a subscribed item raises one event that carries the value and the
                // item's descriptor.
                energy.SetValue(1521.25);
                Assert.True(events.TryTake(out e, Wait));
                Assert.Equal(1521.25, e.Vtq.Value);
                Assert.Equal("Channel1.Meter1.Energy", e.ItemDescriptor.ItemId);

                // After the rate is changed to 30, the next event reports the new group
                // parameters.
                client.ChangeItemSubscription(handles[0].Handle, new DAGroupParameters(30));
                energy.SetValue(1522);
                Assert.True(events.TryTake(out e, Wait));
                Assert.Equal(30, e.GroupParameters.RequestedUpdateRate);

                // After unsubscribing, a further change must raise nothing within 300 ms. Posts is
                // then 4: two first updates plus the changes to 1521.25 and 1522.
                client.UnsubscribeAllItems();
                energy.SetValue(1523);
                Assert.False(events.TryTake(out e, 300));
                Assert.Equal(4, context.Posts);
            }
        }

        [Fact]
        public void BrowsingGivesBranchesLeavesAndAccessPathsOfTheItemTree()
        {
            // Defines the meter and gives Energy one access path, Tariff1, for the last assertion.
            DefineMeter().DefineItem("Channel1.Meter1.Energy", VarType.R8, DAAccessRights.Both).AccessPaths.Add("Tariff1");
            using (var client = new EasyDAClient())
            {
                // Branches are browsed one level at a time: the root has only Channel1, and
                // Channel1 has both meter branches.
                Assert.Equal(new[] { "Channel1" }, client.BrowseBranches(Server).Keys);
                Assert.Equal(new[] { "Group_Meter2", "Meter1" }, client.BrowseBranches(Server, "Channel1").Keys);
                // The pattern ?ner* takes any one letter, then ner, then anything. Energy matches
                // as E, ner, gy, while Volume and Serial fail at the literal ner.
                var leaves = client.BrowseLeaves(Server, "Channel1.Meter1", "?ner*");
                Assert.Equal(new[] { "Energy" }, leaves.Keys);
                Assert.Equal("Channel1.Meter1.Energy", leaves["Energy"].ItemId);
                Assert.True(leaves["Energy"].IsLeaf && !leaves["Energy"].IsBranch);
                // Filtering on writable leaves keeps Energy and Volume, which were defined with
                // both rights, and drops Serial, which is readable only.
                var writable = client.BrowseNodes(Server, "Channel1.Meter1", new DANodeFilter(DABrowseFilter.Leaves, "", "", VarType.Empty, DAAccessRights.Writable));
                Assert.Equal(new[] { "Energy", "Volume" }, writable.Keys);
                Assert.Equal(new[] { "Tariff1" }, client.BrowseAccessPaths(Server, "Channel1.Meter1.Energy"));
            }
        }

        [Fact]
        public void PropertiesGiveTheItemsDataTypeValueQualityTimestampAndAccessRights()
        {
            DefineMeter();
            using (var client = new EasyDAClient())
            {
                // Serial has exactly these five properties in this order; EUUnits is not among
                // them.
                var properties = client.BrowseProperties(Server, "Channel1.Meter1.Serial");
                Assert.Equal(new DAPropertyId[] { DAPropertyId.DataType, DAPropertyId.Value, DAPropertyId.Quality, DAPropertyId.Timestamp, DAPropertyId.AccessRights }, properties.Keys);
                Assert.Equal(VarType.BStr, (short)properties[DAPropertyId.Value].DataType);
                Assert.Equal(VarType.BStr, (short)client.GetPropertyValue(Server, "Channel1.Meter1.Serial", DAPropertyId.DataType));
                // A property the item lacks does not throw: its element carries an OpcException
                // with the server's code, while the other elements give their values.
                ValueResult[] values = client.GetMultiplePropertyValues(Server, "Channel1.Meter1.Serial",
                    new DAPropertyId[] { DAPropertyId.Value, DAPropertyId.AccessRights, DAPropertyId.EUUnits });
                Assert.Equal("67890123", values[0].Value);
                Assert.Equal(DAAccessRights.Readable, values[1].Value);
                Assert.Equal(unchecked((int)0xC0040203), ((OpcException)values[2].Exception).ErrorCode);
            }
        }

        [Fact]
        public void ServerFailuresAreOpcExceptionsWithTheServersErrorCode()
        {
            DefineMeter();
            using (var client = new EasyDAClient())
            {
                // Meter9 is not defined, so a single read throws; in a batch only that element
                // fails, and Serial still reads.
                var unknownItem = Assert.Throws<OpcException>(() => client.ReadItem(Server, new DAItemDescriptor("Channel1.Meter9.Energy")));
                Assert.Equal(unchecked((int)0xC0040007), unknownItem.ErrorCode);
                // The string item IDs convert to descriptors inside the array.
                ValueResult[] values = client.ReadMultipleItemValues(Server, new DAItemDescriptor[] { "Channel1.Meter9.Energy", "Channel1.Meter1.Serial" });
                Assert.Equal(unchecked((int)0xC0040007), ((OpcException)values[0].Exception).ErrorCode);
                Assert.Equal("67890123", values[1].Value);

                // TagModel.Write and WriteWindow pick their message from ErrorCode - 0xC0040000.
                var readOnly = Assert.Throws<OpcException>(() => client.WriteItemValue(Server, new DAItemDescriptor("Channel1.Meter1.Serial"), "1"));
                // Writing to the read-only Serial gives offset 6 from that base.
                Assert.Equal(6, readOnly.ErrorCode - unchecked((int)0xC0040000));
                // Text with a comma and a unit does not convert to R8, so the write fails and
                // Energy keeps 1520.5.
                var badType = Assert.Throws<OpcException>(() => client.WriteItemValue(Server, new DAItemDescriptor("Channel1.Meter1.Energy"), "1520,5 kWh"));
                Assert.Equal(unchecked((int)0xC0040004), badType.ErrorCode);
                Assert.Equal(1520.5, client.ReadItemValue(Server, "Channel1.Meter1.Energy"));
                // A ProgID under which no server was defined also throws, with the code asserted
                // below.
                var unknownServer = Assert.Throws<OpcException>(() => client.ReadItem(new ServerDescriptor("VelnoZa.MBus.9"), new DAItemDescriptor("Channel1.Meter1.Energy")));
                Assert.Equal(unchecked((int)0x80040154), unknownServer.ErrorCode);

                // A subscription takes the item; the server's failure arrives as the event's exception.
                var events = new BlockingCollection<EasyDAItemChangedEventArgs>();
                client.ItemChanged += (sender, args) => events.Add(args);
                // The empty first argument and the ProgID take the place of a server descriptor;
                // the returned handle is the one the failed event carries.
                int handle = client.SubscribeItem("", ProgId, "Channel1.Meter9.Energy", 20);
                EasyDAItemChangedEventArgs e;
                Assert.True(events.TryTake(out e, Wait));
                Assert.Equal(handle, e.Handle);
                // A failed subscription event has no value, quality and timestamp at all, rather
                // than a bad-quality one.
                Assert.Null(e.Vtq);
                Assert.Equal(unchecked((int)0xC0040007), ((OpcException)e.Exception).ErrorCode);
            }
        }

        [Fact]
        public void ArgumentsAreCheckedAndEmptyBatchesGiveEmptyResults()
        {
            DefineMeter();
            using (var client = new EasyDAClient())
            {
                // Each null argument is reported under its parameter name.
                Assert.Equal("serverDescriptor", Assert.Throws<ArgumentNullException>(() => client.ReadItem(null, new DAItemDescriptor("Channel1.Meter1.Energy"))).ParamName);
                Assert.Equal("itemDescriptor", Assert.Throws<ArgumentNullException>(() => client.WriteItemValue(Server, null, "1")).ParamName);
                Assert.Equal("nodeFilter", Assert.Throws<ArgumentNullException>(() => client.BrowseNodes(Server, "", null)).ParamName);
                Assert.Equal("argumentsArray", Assert.Throws<ArgumentNullException>(() => client.ReadMultipleItems((DAItemArguments[])null)).ParamName);
                var withNull = new[] { new DAItemArguments(Server, new DAItemDescriptor("Channel1.Meter1.Energy")), null };
                // A null element is reported by the array's name and its index.
                Assert.Equal("argumentsArray[1]", Assert.Throws<ArgumentNullException>(() => client.ReadMultipleItems(withNull)).ParamName);

                // Empty batches give empty results, not errors.
                Assert.Empty(client.ReadMultipleItems(new DAItemArguments[0]));
                Assert.Empty(client.SubscribeMultipleItems(new DAItemGroupArguments[0]));
                Assert.Empty(client.UnsubscribeMultipleItems(new int[0]));

                // A handle that is not one of the client's: a failed result, thrown by the single-item call.
                Assert.IsType<OpcException>(client.UnsubscribeMultipleItems(new[] { 12345 })[0].Exception);
                Assert.Equal(unchecked((int)0xC0040001), Assert.Throws<OpcException>(() => client.UnsubscribeItem(12345)).ErrorCode);
            }
        }

        [Fact]
        public void ParametersKeepTheirRulesInTheEngineAndEachClientsMode()
        {
            using (var client = new EasyDAClient())
            using (var other = new EasyDAClient())
            {
                // The static parameters are the engine's: each get wraps the same block.
                EasyDAClient.EngineParameters.MaxClientAge = -1;
                Assert.Equal(-1, EasyDAClient.EngineParameters.MaxClientAge);
                // -1 is accepted and -5 is rejected.
                Assert.Throws<ArgumentOutOfRangeException>(() => EasyDAClient.EngineParameters.MaxClientAge = -5);
                // MaxClientAge is static and shared by every client in the process, so the test
                // leaves it at 200 instead of the -1 set above.
                EasyDAClient.EngineParameters.MaxClientAge = 200;

                // Rates: -1 is "infinite"; hold periods take no negative value. Each client has its own.
                client.UpdateRates.ReadAutomatic = -1;
                Assert.Equal(-1, client.UpdateRates.ReadAutomatic);
                // A write rate of 0 is rejected.
                Assert.Throws<ArgumentOutOfRangeException>(() => client.UpdateRates.WriteAutomatic = 0);
                client.HoldPeriods.TopicRead = 120000;
                // The rejected set leaves the earlier 120000 in place.
                Assert.Throws<ArgumentOutOfRangeException>(() => client.HoldPeriods.TopicRead = -1);
                Assert.Equal(120000, client.HoldPeriods.TopicRead);
                // The second client still has 1000 and 60000, so these settings belong to each
                // client.
                Assert.Equal(1000, other.UpdateRates.ReadAutomatic);
                Assert.Equal(60000, other.HoldPeriods.TopicRead);
            }
        }

        /// <summary>
        /// Runs each posted callback at once on the posting thread and counts it; Interlocked keeps
        /// the count exact if posts come from several threads.
        /// </summary>
        private sealed class CountingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                d(state);
            }
        }
    }
}
