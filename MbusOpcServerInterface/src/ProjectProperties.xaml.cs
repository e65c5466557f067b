/*
 * Shows the main project's name, creation time, modification time and type inside a dockable
 * AvalonDock pane. The name label is bound two-way to the project, while the other labels are
 * copied once and must be refreshed through UpdateProjectValues or updateLanguage. Changes of the
 * pane's docking state, unloading while in document state and F1 are all passed on to registered
 * observers as ApplicationModel actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using AvalonDock;

namespace MbusOpcServerInterface
{
	/// <summary>
	/// Interaction logic for ProjectProperties.xaml
	/// </summary>
	public partial class ProjectProperties : DockableContent
	{
        /// <summary>
        /// Set as DataContext in load; each call to load replaces it with a new instance.
        /// </summary>
        private VmProjectWindow _ViewModel;
        
        private List<IObserver> observers = new List<IObserver>();

		// The help id. This help id must have a corresponding entry in the help file.
        private string helpid = "HM_Welcome";

		public ProjectProperties()
		{
            this.InitializeComponent();
            load();
            // DockableContent gives no event for State changes, so a value-changed handler is
            // attached to its dependency property through a descriptor; it runs for each state
            // change of this pane.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(DockableContent.StatePropertyKey.DependencyProperty, typeof(DockableContent));
            dpd.AddValueChanged(this, DockableWindowsStateChanged);
        }

        private void DockableWindowsStateChanged(object sender, EventArgs e)
        {
          notifyObservers(ApplicationModel.Actions.DOCKABLECONTENT_CHANGED, null);
        }

        /// <summary>
        /// Rebuilds the view model and the name binding, then copies the other project values into
        /// their labels.
        /// </summary>
        public void load()
        {
            _ViewModel = new VmProjectWindow();
            this.DataContext = _ViewModel;
            
            Binding b = new Binding
            {
                Source = ApplicationModel.MainProject,
                Path = new PropertyPath("ProjectName"),
                Mode = BindingMode.TwoWay
            };
            // High trace level makes WPF write detailed diagnostics for this binding to the trace
            // output.
            System.Diagnostics.PresentationTraceSources.SetTraceLevel(b, System.Diagnostics.PresentationTraceLevel.High);
            BindingOperations.SetBinding(this.projectlabel, ContentControl.ContentProperty, b);

            // Plain copies, not bindings: later changes to the project appear only after
            // UpdateProjectValues is called.
            this.modifiedLabel.Content = ApplicationModel.MainProject.Modified;
            this.createdLabel.Content = ApplicationModel.MainProject.Created;
            this.typeLabel.Content = ApplicationModel.CurrentProjectTypeString;


          this.Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(300);
        }
		

        public void UpdateProjectValues()
        {
            this.modifiedLabel.Content = ApplicationModel.MainProject.Modified;
            this.createdLabel.Content = ApplicationModel.MainProject.Created;
            this.typeLabel.Content = ApplicationModel.CurrentProjectTypeString;
        }

        /// <summary>
        /// Reapplies the localized texts from the resource handler by id, then refreshes the
        /// project values.
        /// </summary>
        public void updateLanguage()
        {
          this.projectHeader.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(300);
          this.CreatedTxt.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(313);
          this.ModifiedTxt.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(314);
          this.grpbxProject.Header = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(315);
          this.TypeTxt.Content = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(317);
          
          this.Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(300);

          this.UpdateProjectValues();
        }

        private void notifyObservers(ApplicationModel.Actions action, Object o)
        {
            foreach (IObserver obs in observers)
                obs.update(action, o);
        }
        public void addObserver(Object obs)
        {
            observers.Add((IObserver)obs);
        }



        private void DockableContent_Unloaded(object sender, RoutedEventArgs e)
        {
            // The closed action is sent only while the pane is in document state; unloading in any
            // other docking state sends nothing.
            if (State == DockableContentState.Document)
            {
                notifyObservers(ApplicationModel.Actions.WINDOW_HAS_BEEN_CLOSED, this);
            }
        }

        private void DockableContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
                e.Handled = true;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the version change dialog modally, owned by the main window, so the pane waits
            // until the dialog is closed.
            ChangeVersionWin win = new ChangeVersionWin();
            win.Owner = ApplicationModel.MainWindowHandle;
            win.ShowDialog();
        }
	}
}
