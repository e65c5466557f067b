/*
 * Pairs an integer number with a text description through plain read-write properties that store
 * whatever they are given, without checking it.
 */
namespace MbusOpcServerInterface
{
    public class DataType
    {
        private int number;
        private string description;

        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                this.number = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Leaves Number at zero and Description null until callers set them.
        /// </summary>
        public DataType()
        {

        }

    }
}
