/*
 * Shows one localized error dialog, message and title from the language resources, whenever
 * HandleException is called.
 */
using System;
using System.Windows;
using Velnoza.Wpf.Localization;
namespace MbusOpcServerInterface
{
    public static class ErrorHandling
    {
        public static void HandleException(Exception ex)
        {
            Dialogs.ShowError(ResourceLanguageHandler.getValue(ResourceConstants.ERRORINFO), ResourceLanguageHandler.getValue(ResourceConstants.ERRORTITLE));
        }
    }
}
