// The library's example: as the host of the stand-in OPC DA server (stubs/OpcDaServer) it defines a
// few items of an M-Bus meter, then, through EasyDAClient, writes values, reads them back, subscribes
// with ItemChanged, writes again and unsubscribes.
using System;
using System.Threading;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;
using OpcDaStandIn;

internal static class Program
{
    private const string ProgId = "VelnoZa.MBus.2";

    private static readonly string[] itemIds = { "Channel1.Meter1.Energy", "Channel1.Meter1.Volume", "Channel1.Meter1.Serial" };

    /// <summary>
    /// Counts one event per item, so the first wait below ends once all three subscribed items have
    /// reported through ItemChanged.
    /// </summary>
    private static readonly CountdownEvent expectedEvents = new CountdownEvent(itemIds.Length);

    private static void Main()
    {
        // The host's part: the server and its items.
        OpcDaServer server = OpcDaServer.Define(ProgId);
        server.DefineItem(itemIds[0], VarType.R8, DAAccessRights.Both);
        server.DefineItem(itemIds[1], VarType.R8, DAAccessRights.Both);
        // The serial item is readable only and gets its value from the host, so the write of "1"
        // to it below is expected to raise OpcException.
        server.DefineItem(itemIds[2], VarType.BStr, DAAccessRights.Readable).SetValue("67890123");

        var serverDescriptor = new ServerDescriptor(ProgId);
        using (var client = new EasyDAClient())
        {
            Console.WriteLine("Write {0} = \"1520.5\", {1} = 38.25", itemIds[0], itemIds[1]);
            // The energy value goes out as a string and the volume as a double; both items are
            // defined as R8.
            client.WriteItemValue(serverDescriptor, new DAItemDescriptor(itemIds[0]), "1520.5");
            client.WriteItemValue(serverDescriptor, new DAItemDescriptor(itemIds[1]), 38.25);
            foreach (string itemId in itemIds)
            {
                Console.WriteLine("Read {0}: {1}", itemId, client.ReadItem(serverDescriptor, new DAItemDescriptor(itemId)));
            }
            try
            {
                client.WriteItemValue(serverDescriptor, new DAItemDescriptor(itemIds[2]), "1");
            }
            catch (OpcException e)
            {
                // ErrorCode is the HRESULT of the failed write, printed as eight hex digits.
                Console.WriteLine("Write {0}: 0x{1:X8} {2}", itemIds[2], e.ErrorCode, e.Message);
            }

            client.ItemChanged += (sender, e) =>
            {
                // State is the descriptor given as the last argument of DAItemGroupArguments; an
                // event that carries an Exception has no VTQ to show.
                Console.WriteLine("ItemChanged {0} (handle {1}): {2}", ((DAItemDescriptor)e.State).ItemId, e.Handle,
                    e.Exception == null ? e.Vtq.ToString() : e.Exception.Message);
                expectedEvents.Signal();
            };
            var arguments = new DAItemGroupArguments[itemIds.Length];
            for (int i = 0; i < itemIds.Length; i++)
            {
                var itemDescriptor = new DAItemDescriptor(itemIds[i]);
                // The descriptor is passed twice: once to name the item, once as the state that
                // comes back with each of its events; 100 is the requested update rate in
                // milliseconds.
                arguments[i] = new DAItemGroupArguments(serverDescriptor, itemDescriptor, new DAGroupParameters(100), itemDescriptor);
            }
            Console.WriteLine("Subscribe at 100 ms");
            client.SubscribeMultipleItems(arguments);
            expectedEvents.Wait();

            // Only the two written items should change, so the count is set to two; the serial
            // item keeps its value.
            expectedEvents.Reset(2);
            Console.WriteLine("Write {0} = 1521.75, {1} = 38.5", itemIds[0], itemIds[1]);
            client.WriteItemValue(serverDescriptor, new DAItemDescriptor(itemIds[0]), 1521.75);
            client.WriteItemValue(serverDescriptor, new DAItemDescriptor(itemIds[1]), 38.5);
            expectedEvents.Wait();

            Console.WriteLine("Unsubscribe");
            // Ends each subscription, so no further ItemChanged events reach the handler.
            client.UnsubscribeAllItems();
        }
    }
}
