// Stand-in for AvalonDock 1.x (the docking library, which no package registry serves): only the
// types and members the program uses, as plain WPF controls. A DockableContent is a ContentControl
// that lives in a DockablePane (a TabControl); the DockingManager shows, hides and anchors them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AvalonDock
{
    public enum DockableContentState
    {
        None,
        Hidden,
        FloatingWindow,
        DockableWindow,
        Document
    }

    public enum AnchorStyle
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum DockableStyle
    {
        Dockable
    }

    public class DockableContent : ContentControl
    {
        internal static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DockableContent));

        public static readonly DependencyPropertyKey StatePropertyKey =
            DependencyProperty.RegisterReadOnly("State", typeof(DockableContentState), typeof(DockableContent),
                new PropertyMetadata(DockableContentState.None));

        /// <summary>
        /// Shown as the header of the pane's tab and as the caption of a floating window.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// None while docked in a DockablePane, Document in a DocumentPane, the floating state in a
        /// floating window, Hidden after DockingManager.Hide.
        /// </summary>
        public DockableContentState State
        {
            get { return (DockableContentState)GetValue(StatePropertyKey.DependencyProperty); }
            internal set { SetValue(StatePropertyKey, value); }
        }

        public DockableStyle DockableStyle { get; set; }

        public bool IsActiveContent
        {
            get { DockingManager manager = Manager; return manager != null && manager.ActiveContent == this; }
        }

        public void SetAsActive()
        {
            DockingManager manager = Manager;
            if (manager != null)
                manager.ActiveContent = this;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            SetAsActive();
        }

        /// <summary>
        /// The manager above this content: up through its pane and panels, or from a floating window
        /// to the manager that opened it.
        /// </summary>
        internal DockingManager Manager
        {
            get
            {
                DependencyObject element = this;
                while (element != null && !(element is DockingManager))
                {
                    DockableFloatingWindow window = element as DockableFloatingWindow;
                    element = window != null ? window.Manager : LogicalTreeHelper.GetParent(element);
                }
                return (DockingManager)element;
            }
        }
    }
}
