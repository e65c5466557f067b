/*
 * A dialog that edits the scaling of a TagModel. Scaling comes in two forms: an offset and ratio
 * polynomial, or a raw-to-engineering range given by four values. The constructor loads the tag's
 * current strings. The TextChanged handlers keep the two forms exclusive. Apply writes all six
 * strings back to the original tag, and OK applies and then closes. Help requests go to observers
 * registered through addObserver.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for ScaleWindow.xaml
    /// </summary>
    public partial class ScaleWindow : Window
    {
        /// <summary>
        /// The tag passed in. Apply writes straight into it, so edits reach the caller's object
        /// only on Apply or OK.
        /// </summary>
        TagModel _OriginalTag;

        /// <summary>
        /// A clone of the tag, used as the editable copy and exposed through TagObject, since the
        /// window is its own DataContext.
        /// </summary>
        TagModel _TagObject;
        public TagModel TagObject
        {
            get { return _TagObject; }
            set { _TagObject = value; }
        }

        /* Observers */
        private List<IObserver> observers = new List<IObserver>();
        private String helpid = "hm_ui_tag_scale";

        public ScaleWindow(TagModel model)
        {
            _OriginalTag = model;
            TagObject = model.Clone() as TagModel;
            InitializeComponent();
            this.DataContext = this;

            // Unlike the other five values, the offset is put on the clone, not into a text box.
            TagObject.PolynomOffset = model.PolynomOffset;
            RatioTextBox.Text = model.PolynomRatio;

            RawTextBoxMax.Text = model.RawFullScale;
            RawTextBoxMin.Text = model.RawZeroScale;

            TagTextBoxMax.Text = model.EngFullScale;
            TagTextBoxMin.Text = model.EngZeroScale;
        }

        private void close_click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver ob in observers)
            {
                ob.update(action, o);
            }
        }
        /* Observers end */

        public void addObserver(Object obs)
        {
            // The cast throws InvalidCastException if obs does not implement IObserver.
            observers.Add((IObserver)obs);
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Every field is copied as raw text, so empty boxes clear the matching values on the
            // tag.
            _OriginalTag.PolynomOffset = offsetTextBox.Text;
            _OriginalTag.PolynomRatio = RatioTextBox.Text;
            _OriginalTag.RawFullScale = RawTextBoxMax.Text;
            _OriginalTag.RawZeroScale = RawTextBoxMin.Text;
            _OriginalTag.EngFullScale = TagTextBoxMax.Text;
            _OriginalTag.EngZeroScale = TagTextBoxMin.Text;
            // Marks the whole application as modified so the change is treated as unsaved.
            ApplicationModel.IsModified = true;

            applySuceeded = true;
        }
        bool applySuceeded = false;

        private void offsetTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If either the offset or the ratio has text, the range grid is disabled. For example,
            // typing "2" into the ratio box locks the four range boxes until both polynomial boxes
            // are empty again.
            if (offsetTextBox.Text.Length > 0 || RatioTextBox.Text.Length > 0)
                LowerGrid.IsEnabled = false;
            else
                LowerGrid.IsEnabled = true;
        }

        private void RatioTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (offsetTextBox.Text.Length > 0 || RatioTextBox.Text.Length > 0)
                LowerGrid.IsEnabled = false;
            else
                LowerGrid.IsEnabled = true;
        }

        private void RawTextBoxMax_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text in any of the four range boxes disables the polynomial grid. The same check
            // is repeated in all four range handlers, so the result does not depend on which box
            // changed.
            if (RawTextBoxMax.Text.Length > 0 || TagTextBoxMin.Text.Length > 0 || TagTextBoxMax.Text.Length > 0 || RawTextBoxMin.Text.Length > 0)
                HigherGrid.IsEnabled = false;
            else
                HigherGrid.IsEnabled = true;
        }

        private void TagTextBoxMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (RawTextBoxMax.Text.Length > 0 || TagTextBoxMin.Text.Length > 0 || TagTextBoxMax.Text.Length > 0 || RawTextBoxMin.Text.Length > 0)
                HigherGrid.IsEnabled = false;
            else
                HigherGrid.IsEnabled = true;
        }

        private void TagTextBoxMax_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (RawTextBoxMax.Text.Length > 0 || TagTextBoxMin.Text.Length > 0 || TagTextBoxMax.Text.Length > 0 || RawTextBoxMin.Text.Length > 0)
                HigherGrid.IsEnabled = false;
            else
                HigherGrid.IsEnabled = true;
        }

        private void RawTextBoxMin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (RawTextBoxMax.Text.Length > 0 || TagTextBoxMin.Text.Length > 0 || TagTextBoxMax.Text.Length > 0 || RawTextBoxMin.Text.Length > 0)
                HigherGrid.IsEnabled = false;
            else
                HigherGrid.IsEnabled = true;
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            // The window does not open help itself; observers get SHOW_HELP with this dialog's
            // help id.
            notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Apply_Click(sender, e);
            // The flag is reset before closing so it does not carry over to a later OK.
            if (applySuceeded)
            {
                applySuceeded = false;
                Close();
            }

        }
    }
}
