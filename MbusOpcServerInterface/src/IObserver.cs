using System;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// This enum is separate from ApplicationModel.Actions, which IObserver.update uses.
    /// </summary>
    public enum Actions {
        Delete,
        CopyPaste,
        CutPaste,
        Added
    }
    /// <summary>
    /// Receives notifications of application actions.
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// The action type decides what o holds; for SHOW_HELP, ScaleWindow passes a help id
        /// string.
        /// </summary>
        void update(ApplicationModel.Actions action, Object o);
    }
}
