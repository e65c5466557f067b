// Stand-in for AvalonDock 1.x (the docking library, which no package registry serves): the manager,
// the panes, the floating window and the resizing panels, as plain WPF controls. The layout is a tree
// of ResizingPanels (rows or columns) whose leaves are panes; Anchor puts a pane at one side of it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AvalonDock
{
    public class DockingManager : ContentControl
    {
        private readonly List<DockableContent> contents = new List<DockableContent>();
        private readonly List<DockableFloatingWindow> floatingWindows = new List<DockableFloatingWindow>();

        /// <summary>
        /// The content that last had the keyboard focus or was set active; null after it is hidden.
        /// </summary>
        public DockableContent ActiveContent { get; internal set; }

        /// <summary>
        /// Every content the manager holds or has held: docked, floating and hidden.
        /// </summary>
        public IEnumerable<DockableContent> DockableContents
        {
            get
            {
                Collect(Content);
                foreach (DockableFloatingWindow window in floatingWindows)
                    Collect(window.Content);
                return contents.ToArray();
            }
        }

        public void Show(DockableContent content, DockableContentState state)
        {
            Show(content, state, AnchorStyle.Right);
        }

        /// <summary>
        /// Puts the content into a new pane: in a floating window for the two floating states, else
        /// anchored at the given side.
        /// </summary>
        public void Show(DockableContent content, DockableContentState state, AnchorStyle anchor)
        {
            Remember(content);
            Detach(content);
            DockablePane pane = state == DockableContentState.Document ? new DocumentPane() : new DockablePane();
            pane.Items.Add(content);
            if (state == DockableContentState.FloatingWindow || state == DockableContentState.DockableWindow)
            {
                DockableFloatingWindow window = new DockableFloatingWindow(this);
                window.Title = content.Title;
                window.Content = pane;
                window.Owner = Window.GetWindow(this);
                floatingWindows.Add(window);
                window.Show();
                content.State = state;
                return;
            }
            Anchor(pane, anchor);
        }

        /// <summary>
        /// Takes the content out of its pane; a pane left empty leaves the layout, a floating window
        /// left empty closes.
        /// </summary>
        public void Hide(DockableContent content)
        {
            Remember(content);
            if (ActiveContent == content)
                ActiveContent = null;
            content.State = DockableContentState.Hidden;
            Detach(content);
        }

        /// <summary>
        /// Moves the pane to one side of the whole layout. When the outermost panel runs the other
        /// way, it is wrapped in a new panel that runs this way.
        /// </summary>
        public void Anchor(DockablePane pane, AnchorStyle anchor)
        {
            RemoveFromPanel(pane);
            Orientation orientation = anchor == AnchorStyle.Left || anchor == AnchorStyle.Right
                ? Orientation.Horizontal : Orientation.Vertical;
            ResizingPanel outer = Content as ResizingPanel;
            if (outer == null || outer.Orientation != orientation)
            {
                UIElement old = Content as UIElement;
                outer = new ResizingPanel();
                outer.Orientation = orientation;
                Content = outer;
                if (old != null)
                    outer.Children.Add(old);
            }
            if (anchor == AnchorStyle.Left || anchor == AnchorStyle.Top)
                outer.Children.Insert(0, pane);
            else
                outer.Children.Add(pane);
        }

        internal void FloatingWindowClosed(DockableFloatingWindow window)
        {
            floatingWindows.Remove(window);
            DockablePane pane = window.Content as DockablePane;
            if (pane == null)
                return;
            foreach (DockableContent content in pane.Items.OfType<DockableContent>().ToList())
            {
                Remember(content);
                content.State = DockableContentState.Hidden;
                pane.Items.Remove(content);
            }
        }

        private void Remember(DockableContent content)
        {
            if (!contents.Contains(content))
                contents.Add(content);
        }

        private void Collect(object element)
        {
            DockableContent content = element as DockableContent;
            if (content != null)
                Remember(content);
            else if (element is DockablePane)
                foreach (object item in ((DockablePane)element).Items)
                    Collect(item);
            else if (element is Panel)
                foreach (object child in ((Panel)element).Children)
                    Collect(child);
        }

        private void Detach(DockableContent content)
        {
            DockablePane pane = content.Parent as DockablePane;
            if (pane == null)
                return;
            pane.Items.Remove(content);
            if (pane.Items.Count > 0)
                return;
            DockableFloatingWindow window = pane.Parent as DockableFloatingWindow;
            if (window != null)
                window.Close();
            else
                RemoveFromPanel(pane);
        }

        /// <summary>
        /// Takes the element out of its panel, and panels left empty out of theirs; the outermost
        /// panel stays.
        /// </summary>
        private void RemoveFromPanel(FrameworkElement element)
        {
            Panel panel = element.Parent as Panel;
            while (panel != null)
            {
                panel.Children.Remove(element);
                if (panel.Children.Count > 0 || panel == Content)
                    return;
                element = panel;
                panel = panel.Parent as Panel;
            }
        }
    }

    /// <summary>
    /// A tabbed pane of DockableContents; each tab shows its content's Title.
    /// </summary>
    public class DockablePane : TabControl
    {
        public DockablePane()
        {
            Style tabStyle = new Style(typeof(TabItem));
            tabStyle.Setters.Add(new Setter(HeaderedContentControl.HeaderProperty,
                new Binding("Content.Title") { RelativeSource = RelativeSource.Self }));
            ItemContainerStyle = tabStyle;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.NewItems != null)
                foreach (DockableContent content in e.NewItems.OfType<DockableContent>())
                    content.State = this is DocumentPane ? DockableContentState.Document : DockableContentState.None;
        }
    }

    public class DocumentPane : DockablePane
    {
    }

    public class DockableFloatingWindow : Window
    {
        internal readonly DockingManager Manager;

        internal DockableFloatingWindow(DockingManager manager)
        {
            Manager = manager;
            Width = 400;
            Height = 300;
            ShowInTaskbar = false;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Manager.FloatingWindowClosed(this);
        }
    }
}
