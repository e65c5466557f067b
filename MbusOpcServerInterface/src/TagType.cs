/*
 * Plain data holder pairing an integer number with a text description.
 */
namespace MbusOpcServerInterface
{
    public class TagType
    {
        public int Number { get; set; }
        public string Description { get; set; }
        public TagType()
        {
        }
    }
}
