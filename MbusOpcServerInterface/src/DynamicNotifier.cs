/*
 * Keeps a list of observers and passes each action and its payload to every observer, in the order
 * they were added; addObserver casts its argument to IObserver.
 */
using System.Collections.Generic;

namespace MbusOpcServerInterface
{
    public class DynamicNotifier
    {
        private List<IObserver> observers = new List<IObserver>();
        public void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver obs in observers)
            {
                obs.update(action, o);
            }
        }

        public void addObserver(object obs)
        {
            observers.Add((IObserver)obs);
        }
    }
}
