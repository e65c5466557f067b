// Module1's handle slots name these facade classes, whose own files are not in the build yet (see
// README.md, "Not yet in the build"). Those files declare them partial; this part adds nothing.
namespace BriviNex.EasyOpc.DataAccess
{
    public partial class DAMachineParameters { }
    public partial class EasyDAClient { }
    public sealed partial class EasyDAClientParameters { }
    public partial class EasyDAEngineParameters { }
    public sealed partial class EasyDATopicParameters { }
}
