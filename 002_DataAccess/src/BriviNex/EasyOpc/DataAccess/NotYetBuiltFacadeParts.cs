// Module1's handle slots name EasyDAClient, whose own file (EasyDAClient.CodeDOM.cs) is not in the
// build yet (see README.md, "Not yet in the build"). That file declares it partial; this part adds
// nothing.
namespace BriviNex.EasyOpc.DataAccess
{
    public partial class EasyDAClient { }
}
