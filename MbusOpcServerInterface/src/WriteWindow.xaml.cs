/*
 * Lets the user type a value for one tag and writes it to the OPC server identified by
 * ApplicationModel.ServerId. The constructor fills the item and data type labels from the given
 * TagModel. The write button builds the item id from the tag's parts and writes the text box
 * content as a string. Failures are shown as localized error dialogs, chosen from the OPC error
 * code or a general message for other exceptions. The window stays open after a write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for WriteWindow.xaml
    /// </summary>
    public partial class WriteWindow : Window
    {

        private TagModel tag;
        private string value;

        public WriteWindow(TagModel Tag)
        {
            // The tag is stored first; the labels below need both the tag and the controls created
            // by InitializeComponent.
            tag = Tag;
            InitializeComponent();
            itemId.Content = tag.FullName;
            dataType.Content = tag.ViewDataType;
        }

        private void closeB_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void writeB_Click(object sender, RoutedEventArgs e)
        {
            WriteToServer();
        }

        private void TextBlock_TextInput(object sender, KeyEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            this.value = txt.Text;
        }


        private void WriteToServer()
        {
            string value = textBox1.Text;

            if (value == null)
                return;

            BriviNex.EasyOpc.DataAccess.EasyDAClient opc = new BriviNex.EasyOpc.DataAccess.EasyDAClient();
            // The item id is Channel.Group_Device.Tag, with the underscore only when GroupName is
            // non-empty: channel "C1", group "G", device "D" and tag "T" give "C1.G_D.T", while an
            // empty group gives "C1.D.T".
            BriviNex.EasyOpc.DataAccess.DAItemDescriptor item = new BriviNex.EasyOpc.DataAccess.DAItemDescriptor(tag.ChannelName + "." + tag.GroupName + (tag.GroupName != ""?"_":"") + tag.DeviceName + "." + tag.TagName);
            BriviNex.EasyOpc.ServerDescriptor descr = new BriviNex.EasyOpc.ServerDescriptor(ApplicationModel.ServerId);
            opc.HoldPeriods.TopicWrite = 9000;
            opc.ClientMode.Caller = "MBusOPCServer";
            try
            {
                // The text is passed as a string; it is not converted to tag.ViewDataType here.
                opc.WriteItemValue(descr, item, value);
            }
            catch (BriviNex.EasyOpc.OpcException e)
            {
                // Subtracting the 0xC0040000 error base maps the server's error range onto small case
                // numbers, as TagModel.Write does; any code not listed falls to the generic message.
                uint res = (uint)(e.ErrorCode - unchecked((int)0xC0040000));

                // For example, error code 0xC004000F leaves 15 and shows resource text 2421
                // followed by the exception message.
                switch (res)
                {

                    case 15:
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2421) + "\n" + e.Message);
                        break;
                    case 24:
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2422) + "\n" + e.Message);
                        break;
                    case 32:
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2423) + "\n" + e.Message);
                        break;
                    case 39:
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2424) + "\n" + e.Message);
                        break;
                    default:
                        Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2420) + "\n" + e.Message);
                        break;
                }

            }
            catch (Exception e)
            {
                // Any other exception shows resource text 2425 with the message and the base
                // exception appended.
                Dialogs.ShowError(Velnoza.Wpf.Localization.ResourceLanguageHandler.getValue(2425) + "\n" + e.Message + " " + e.GetBaseException());
            }
        }
    }
}
