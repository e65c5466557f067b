/*
 * Checks the configuration tree models. Cloning a channel copies its groups deeply, renaming the
 * copy renames its groups, and genNextNewNr picks the next free "(n)" name.
 */
using MbusOpcServerInterface;
using Xunit;

namespace GarvoLio.Tests
{
    // Devices and tags are left out: TagModel holds WPF images, which Mono can't load, and a
    // device's renames reach its tags.
    public class ConfigurationTreeTests
    {
        [Fact]
        public void CopiedChannelIsDeepAndRenamingItRenamesItsGroups()
        {
            ChannelModel channel = new ChannelModel { ChannelName = "C1", Retries = "5" };
            GroupModel group = new GroupModel { ChannelName = "C1", GroupName = "G" };
            channel.PutGroup("G", group);

            ChannelModel copy = (ChannelModel)channel.Clone();
            copy.ChannelName = "C1 (2)";
            // Only the copy is changed from here on, so any sharing with the original would show
            // in the asserts below.
            copy.GetGroup("G").Description = "copy";

            Assert.NotSame(group, copy.GetGroup("G"));
            Assert.Equal("C1 (2)", copy.GetGroup("G").ChannelName);
            Assert.Equal("5", copy.Retries);
            // The original group keeps its channel name and its empty description.
            Assert.Equal("C1", group.ChannelName);
            Assert.Equal("", group.Description);
        }

        [Fact]
        public void NewNameTakesTheNumberAfterTheHighestTaken()
        {
            string[] names = { "Meter", "Meter (3)", "Meter (x)", "Other (7)" };
            // "Meter (3)" is the highest numbered Meter; "(x)" is not a number and "Other (7)" has
            // another base, so both are ignored: 3 + 1 gives 4, starting from "Meter (2)" or plain
            // "Meter".
            Assert.Equal("Meter (4)", NodeModel.genNextNewNr("Meter (2)", names));
            Assert.Equal("Meter (4)", NodeModel.genNextNewNr("Meter", names));
            // With no name taken the numbering starts at (1), but a taken bare "Meter" gives (2).
            Assert.Equal("Pump (1)", NodeModel.genNextNewNr("Pump", names));
            Assert.Equal("Meter (2)", NodeModel.genNextNewNr("Meter", new[] { "Meter" }));
        }
    }
}
