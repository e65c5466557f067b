/*
 * Base for view models that raise PropertyChanged with a given property name, and do nothing when
 * no listener is attached.
 */
using System.ComponentModel;

namespace MbusOpcServerInterface
{
    public class VmBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal void SendPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
