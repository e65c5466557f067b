/*
 * Defines the window's routed commands for searching, starting and stopping the tag monitor, and
 * stopping the server, and decides when each one is enabled. The static constructor creates the
 * commands once and attaches Ctrl+F to search. BindCommandsToWindow must then be called, so that
 * the window's command bindings send execution and CanExecute queries to the static handlers here.
 * The enable checks read the shared MainWindow.Instance reader state and the project flag. As a
 * result, start and stop monitor are never enabled at the same time, and stopping the server is
 * blocked while the monitor is reading.
 */
using System;
using System.Windows;
using System.Windows.Input;
using AvalonDock;
using MbusOpcServerInterface;
using System.ServiceProcess;
using System.Diagnostics;
using System.Linq;





namespace MbusOpcServerInterface
{
    public class Commands
    {
        /// <summary>
        /// Set by BindCommandsToWindow and used as the owner of each search window; it stays null
        /// until binding happens.
        /// </summary>
        private static Window _Window;
        private static RoutedUICommand _FindCommand;
        private static RoutedUICommand _StartMonitorCommand;
        private static RoutedUICommand _StopMonitorCommand;
        private static RoutedUICommand _StopServerCommand;

        static Commands()
        {
            // The Ctrl+F gesture lives on the command object, so once the window binds the command
            // the shortcut reaches FindCmd_Executed without a separate key binding.
            _FindCommand = new RoutedUICommand("Sök objekt", "FindObject", typeof(Commands));
            _FindCommand.InputGestures.Add(new KeyGesture(Key.F, ModifierKeys.Control));

            _StartMonitorCommand = new RoutedUICommand("Start monitor", "StartMonitor", typeof(Commands));
            _StopMonitorCommand = new RoutedUICommand("Stopp monitor", "StoppMonitor", typeof(Commands));    
            _StopServerCommand = new RoutedUICommand("Stopp server", "StoppServer", typeof(Commands));
        }

        public static void BindCommandsToWindow(Window window)
        {
            // Each binding pairs a command with its execute and CanExecute handlers; WPF calls the
            // CanExecute handlers repeatedly to enable or disable the bound controls.
            _Window = window;
            // Find
            window.CommandBindings.Add(new CommandBinding(FindCommand, FindCmd_Executed, FindCmd_CanExecute));

            //Start monitor
            window.CommandBindings.Add(new CommandBinding(StartMonitorCommand, StartMonitor_Executed, StartMonitor_CanExecute));

            //Stop monitor
            window.CommandBindings.Add(new CommandBinding(StopMonitorCommand, StopMonitor_Executed, StopMonitor_CanExecute));

            //Stop server
            window.CommandBindings.Add(new CommandBinding(StopServerCommand, StopServer_Executed, StopServer_CanExecute));

        }

        public static RoutedUICommand FindCommand
        {
            get { return _FindCommand; }
            // Replacing a command here does not change bindings already added by
            // BindCommandsToWindow, which keep the instance they were given.
            set { _FindCommand = value; }
        }

        public static void FindCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new modeless window is opened on every execution, centred on the bound window, so
            // several can be open at once.
            SearchWindow searcher = new SearchWindow();
            searcher.Owner = _Window;
            searcher.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            searcher.Show();
        }

        public static void FindCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Search is enabled only once the root holds at least one channel.
            if (ApplicationModel.MainContainer.Root.Channels.Count > 0)
            {
                e.CanExecute = true;
                return;
            }
            e.CanExecute = false;
        }




        public static RoutedUICommand StartMonitorCommand
        {
            get { return _StartMonitorCommand; }
            set { _StartMonitorCommand = value; }
        }

        public static void StartMonitor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindow.Instance.startMonitor();
        }

        public static void StartMonitor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no reader yet, start depends only on an open project; with a reader, it also
            // requires that the reader is not already reading.
            if (MainWindow.Instance.tagReader == null)
            {
                if (!ApplicationModel.ProjectExists)
                {
                    e.CanExecute = false;
                    return;
                }
                e.CanExecute = true;
                return;
            }

            if (!ApplicationModel.ProjectExists || MainWindow.Instance.tagReader.IsReading)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }



        public static RoutedUICommand StopMonitorCommand
        {
            get { return _StopMonitorCommand; }
            set { _StopMonitorCommand = value; }
        }

        public static void StopMonitor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindow.Instance.stopMonitor();
        }

        public static void StopMonitor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

            // Stop is enabled only while a reader exists and is reading, the exact opposite of the
            // reader part of the start check.
            if (MainWindow.Instance.tagReader == null)
            {
                e.CanExecute = false;
                return;
            }
            if (!MainWindow.Instance.tagReader.IsReading)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        public static RoutedUICommand StopServerCommand
        {
            get { return _StopServerCommand; }
            set { _StopServerCommand = value; }
        }

        public static void StopServer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindow.Instance.StopServerProcess();
        }

        public static void StopServer_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //Check if server is running
            Process[] _processes = Process.GetProcessesByName("MBusOPC");

            // The server counts as running when at least one process with this name exists;
            // otherwise stopping it is disabled.
            if (_processes.Count() == 0)
            {
                e.CanExecute = false;
                return;
            }


            //check if stop monitor is available
            if (MainWindow.Instance.tagReader == null || (MainWindow.Instance.tagReader != null && !MainWindow.Instance.tagReader.IsReading))
            {
               // Reached when no reader exists or the reader is idle, so the server can be stopped
               // only while the monitor is not reading.
               e.CanExecute = true;
               return;
            }

            // A reader that is still reading blocks stopping the server.
            e.CanExecute = false;
        }

    }
}
