using System.Linq;
using System.Windows;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Shows a message in a DialogBox of the matching type and waits for it to close.
    /// </summary>
    public static class Dialogs
    {
        public static void ShowError(string message)
        {
            Show(DialogBox.DialogType.ErrorDialog, message, null);
        }

        public static void ShowError(string message, string title)
        {
            Show(DialogBox.DialogType.ErrorDialog, message, title);
        }

        public static MessageBoxResult ShowYesNo(string message, string title)
        {
            return Show(DialogBox.DialogType.YesNoDialog, message, title);
        }

        public static MessageBoxResult ShowYesNoCancel(string message, string title)
        {
            return Show(DialogBox.DialogType.YesNoCancelDialog, message, title);
        }

        public static void ShowInformation(string message)
        {
            Show(DialogBox.DialogType.InformationDialog, message, null);
        }

        public static void ShowWarning(string message)
        {
            Show(DialogBox.DialogType.WarningDialog, message, null);
        }

        /// <summary>
        /// A null title keeps the one the dialog type sets. The active window, if any, owns the dialog.
        /// </summary>
        private static MessageBoxResult Show(DialogBox.DialogType type, string message, string title)
        {
            DialogBox dialog = new DialogBox(type);
            dialog.Message = message;
            if (title != null)
                dialog.Title = title;
            Window owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (owner != null)
                dialog.Owner = owner;
            dialog.ShowDialog();
            return dialog.Result;
        }
    }
}
