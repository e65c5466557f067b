/*
 * A custom modal message box that picks its icon, title and visible buttons from a DialogType.
 * Callers construct it with a type, set Message, show it, then read Result. Each button handler
 * stores its MessageBoxResult and closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for DialogBox.xaml
    /// </summary>
    public partial class DialogBox : Window
    {
        Label TextLabel = new Label();
        /// <summary>
        /// Starts as Cancel, and only the button handlers change it, so a dialog closed any other
        /// way (for example with the title bar close button) reports Cancel.
        /// </summary>
        private MessageBoxResult r = MessageBoxResult.Cancel;
        /// <summary>
        /// Chooses the constructor branch, which sets the icon, the focus and which of the OK,
        /// Cancel, Yes and No buttons stay visible.
        /// </summary>
        public enum DialogType
        {
            ErrorDialog,
            YesNoDialog,
            InformationDialog,
            WarningDialog,
            YesNoCancelDialog
        }

        #region Constructor(s)
        public DialogBox(DialogType type)
        {
            // Must run before the switch, because okButton, image and the other named elements
            // come from the XAML and are created here.
            InitializeComponent();
            switch (type)
            {
                case DialogType.ErrorDialog:
                    okButton.Focus();
                    // Only the error type sets Title; the other types keep whatever title the
                    // window already has.
                    Title = Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(ResourceConstants.ERRORTITLE);
                    Icon = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogStop.png");
                    image.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogStop.png");
                    cancelButton.Visibility = Visibility.Collapsed;
                    yesButton.Visibility = Visibility.Collapsed;
                    noButton.Visibility = Visibility.Collapsed;
                    break;
                // Leaves Yes and No visible, with focus on Yes.
                case DialogType.YesNoDialog:
                    yesButton.Focus();
                    Icon = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogQuestion.png");
                    image.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogQuestion.png");
                    cancelButton.Visibility = Visibility.Collapsed;
                    okButton.Visibility = Visibility.Collapsed;
                    break;
                case DialogType.InformationDialog:
                    okButton.Focus();
                    Icon = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogInformation.png");
                    image.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogInformation.png");
                    cancelButton.Visibility = Visibility.Collapsed;
                    yesButton.Visibility = Visibility.Collapsed;
                    noButton.Visibility = Visibility.Collapsed;
                    break;
                case DialogType.WarningDialog:
                    okButton.Focus();
                    Icon = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogWarning.png");
                    image.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogWarning.png");
                    cancelButton.Visibility = Visibility.Collapsed;
                    yesButton.Visibility = Visibility.Collapsed;
                    noButton.Visibility = Visibility.Collapsed;
                    break;
                // Collapses only OK, so Yes, No and Cancel all remain.
                case DialogType.YesNoCancelDialog:
                    yesButton.Focus();
                    Icon = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogQuestion.png");
                    image.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/GarvoLio;component/Images/CustomDialogQuestion.png");
                    okButton.Visibility = Visibility.Collapsed;
                    break;
                // An unlisted value leaves all four buttons visible and sets no icon.
                default:
                    break;
            }
        }
        #endregion

        #region Properties
        public string Message
        {
            get { return messageLabel.Text.ToString(); }
            set { messageLabel.Text = value; 
                // Each set with text longer than 40 characters adds 20 to both Width and Height,
                // and the growth accumulates. Setting a 50-character message twice adds 40 to each
                // dimension.
                if (messageLabel.Text!=null && messageLabel.Text.Length > 40)
                {
                    this.Width+= 20;
                    this.Height += 20;
                }
            }
        }

        /// <summary>
        /// Meaningful once the dialog has closed; until a button is clicked it holds the initial
        /// Cancel.
        /// </summary>
        public MessageBoxResult Result
        {
            get {
                return r;
            }        
        }

        #endregion

        /// <summary>
        /// This and the other three handlers share one pattern: record the chosen result in r, then
        /// close, so Result holds the clicked button.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            r = System.Windows.MessageBoxResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            r = System.Windows.MessageBoxResult.Cancel;
            Close();
        }

        private void noButton_Click(object sender, RoutedEventArgs e)
        {
            r = System.Windows.MessageBoxResult.No;
            Close();
        }

        private void yesButton_Click(object sender, RoutedEventArgs e)
        {
            r = System.Windows.MessageBoxResult.Yes;
            Close();
        }
    }
    
}
