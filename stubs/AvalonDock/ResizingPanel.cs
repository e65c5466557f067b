// Stand-in for AvalonDock 1.x (the docking library, which no package registry serves): the panel that
// lays its children out in a row or a column, each as long as its attached ResizeWidth (in a row) or
// ResizeHeight (in a column) says: pixels, or a share of the rest for star lengths (the default 1*).
// Only what is docked gets room: a panel with no docked pane below it, or an empty pane that is not a
// document pane, gets none.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
    public class ResizingPanel : Panel
    {
        internal static readonly DependencyProperty ResizeWidthProperty = DependencyProperty.RegisterAttached(
            "ResizeWidth", typeof(GridLength), typeof(ResizingPanel),
            new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        internal static readonly DependencyProperty ResizeHeightProperty = DependencyProperty.RegisterAttached(
            "ResizeHeight", typeof(GridLength), typeof(ResizingPanel),
            new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        private Orientation orientation;

        public static void SetResizeWidth(UIElement element, GridLength value)
        {
            element.SetValue(ResizeWidthProperty, value);
        }

        public static void SetResizeHeight(UIElement element, GridLength value)
        {
            element.SetValue(ResizeHeightProperty, value);
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; InvalidateMeasure(); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            bool row = orientation == Orientation.Horizontal;
            double[] lengths = Lengths(row ? availableSize.Width : availableSize.Height);
            double along = 0, across = 0;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];
                child.Measure(row ? new Size(lengths[i], availableSize.Height) : new Size(availableSize.Width, lengths[i]));
                along += row ? child.DesiredSize.Width : child.DesiredSize.Height;
                across = Math.Max(across, row ? child.DesiredSize.Height : child.DesiredSize.Width);
            }
            return row ? new Size(along, across) : new Size(across, along);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            bool row = orientation == Orientation.Horizontal;
            double[] lengths = Lengths(row ? finalSize.Width : finalSize.Height);
            double offset = 0;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                InternalChildren[i].Arrange(row ? new Rect(offset, 0, lengths[i], finalSize.Height) : new Rect(0, offset, finalSize.Width, lengths[i]));
                offset += lengths[i];
            }
            return finalSize;
        }

        private double[] Lengths(double total)
        {
            DependencyProperty property = orientation == Orientation.Horizontal ? ResizeWidthProperty : ResizeHeightProperty;
            GridLength[] wanted = new GridLength[InternalChildren.Count];
            double fixedSum = 0, stars = 0;
            for (int i = 0; i < wanted.Length; i++)
            {
                wanted[i] = IsEmpty(InternalChildren[i]) ? new GridLength(0) : (GridLength)InternalChildren[i].GetValue(property);
                if (wanted[i].IsAbsolute)
                    fixedSum += wanted[i].Value;
                else
                    stars += wanted[i].Value;
            }
            double rest = Math.Max(0, total - fixedSum);
            double[] lengths = new double[wanted.Length];
            for (int i = 0; i < wanted.Length; i++)
                lengths[i] = wanted[i].IsAbsolute ? wanted[i].Value
                    : double.IsInfinity(rest) ? rest : rest * wanted[i].Value / stars;
            return lengths;
        }

        /// <summary>
        /// A panel whose children are all empty (or that has none), or a pane other than a document
        /// pane that holds no content.
        /// </summary>
        private static bool IsEmpty(UIElement child)
        {
            ResizingPanel panel = child as ResizingPanel;
            if (panel != null)
                return panel.Children.Cast<UIElement>().All(IsEmpty);
            DockablePane pane = child as DockablePane;
            return pane != null && !(pane is DocumentPane) && pane.Items.Count == 0;
        }
    }

    public class DocumentPaneResizingPanel : ResizingPanel
    {
    }
}
