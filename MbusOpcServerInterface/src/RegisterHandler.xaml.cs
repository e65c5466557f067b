/*
 * Shows the register list as a dockable pane whose content comes from a VmRegisterHandler set as
 * its DataContext. The view model receives a callback that scrolls the list back to its first
 * entry, and Update re-initializes it and scrolls too.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaktionslogik für RegisterHandler.xaml
    /// </summary>
    public partial class RegisterHandler : DockableContent
    {

        private VmRegisterHandler _ViewModel;

        public RegisterHandler()
        {
            InitializeComponent();

            _ViewModel = new VmRegisterHandler();
            DataContext = _ViewModel;

            // The scroll callback is registered before the first Init call, so the view model can
            // use it from then on.
            _ViewModel.RegisterRefreshAction(() => ScrollTagList());           

            _ViewModel.Init();
        }

        public void Update()
        {
            if (_ViewModel != null)
            {
                _ViewModel.Init();
            }

            ScrollTagList();
        }

        /// <summary>
        /// Indexing Items[0] on an empty list would throw, hence the count check.
        /// </summary>
        private void ScrollTagList()
        {
            if (ListRegisters.Items.Count > 0)
            {
                ListRegisters.ScrollIntoView(ListRegisters.Items[0]);
            }
        }
    }
}
