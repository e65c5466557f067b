/*
 * Keeps a set of TagModel objects updated from an OPC Data Access server through the BriviNex
 * EasyOpc client. beginMonitor collects a device's tags, plus statistics tags when enabled, and
 * configures the shared client. It then builds one item per tag from its channel, group, device
 * and tag names and subscribes them in one call, passing each TagModel as the subscription state.
 * The client raises ItemChanged, and ReadValues writes the value, timestamp, quality and error
 * text back into the matching TagModel. stopMonitor and clearTags reverse this by unsubscribing,
 * detaching the handler and blanking the tags, and can also dispose the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows;
using System.Windows.Threading;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Subscribes to the tags of a device and keeps their values up to date.
    /// </summary>
    [Serializable]
    public class TagReader : MarshalByRefObject
    {
        // Internal states
        private delegate void DEL_ReadValues();
        /// <summary>
        /// Set to true when beginMonitor issues a subscription and to false in stopMonitor; exposed
        /// read-only through IsReading.
        /// </summary>
        private bool isReading;
        /// <summary>
        /// Rebuilt on every beginMonitor call and sized to the current tag count.
        /// </summary>
        private BriviNex.EasyOpc.DataAccess.DAItemDescriptor[] itemDescriptors;
        private BriviNex.EasyOpc.DataAccess.DAItemGroupArguments[] itemArguments;
        private object lockObject = new object();

        public bool IsReading
        {
            get
            {
                return isReading;
            }
        }
        /// <summary>
        /// Tags of the current subscription. clearTags blanks them before beginMonitor replaces the
        /// array with a new set.
        /// </summary>
        private TagModel[] tags;
        //Create OPC DA Client
        BriviNex.EasyOpc.DataAccess.EasyDAClient easyDa = null;

        /// <summary>
        /// Queues ProcessEndInvoke on the dispatcher of the thread running the callback instead of
        /// calling EndInvoke inline.
        /// </summary>
        void ProcessAsyncCallback(IAsyncResult iAR)
        {
            // 이곳에서 작업하면 메인쓰레드가 연속적으로 시간을 체크하기때문에 GUI에 변경된값이 UI에 잘 반영되지 않는다.
            // 액션을 메인쓰레드에 한번 돌려서 GUI도 같이 변경하도록 하려면 아래 처럼 처리해야 한다.
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    ProcessEndInvoke(iAR);
                }));            
        }

        private void ProcessEndInvoke(IAsyncResult iAR)
        {
            try
            {
                // AsyncState must carry the delegate that began the call, because EndInvoke has to
                // be called on that same delegate instance.
                DEL_ReadValues delReadValues = (DEL_ReadValues)iAR.AsyncState;
                delReadValues.EndInvoke(iAR);
            }
            catch
            {
                // These can occour if the renewal rate is to short and the read have not finished when a new renewal
                // have started to execute.
            }
        }

        /// <summary>
        /// A null device gives an empty tag list, so the method still resets the client and
        /// subscribes zero items.
        /// </summary>
        public void beginMonitor(DeviceModel device)
        {
            List<TagModel> tagList = new List<TagModel>();
            if (device != null)
            {
                foreach (TagModel tag in device.Tags)
                {
                    tagList.Add(tag);
                }
                if (ApplicationModel.DisplayStatTags)
                {
                    foreach (TagModel tag in device.GetStatisticTags())
                    {
                        tagList.Add(tag);
                    }
                }
            }
            
            // The client is created on first use and reused across calls until stopMonitor(true)
            // disposes it and sets the field to null.
            if (easyDa == null)
            {
                easyDa = new BriviNex.EasyOpc.DataAccess.EasyDAClient();                
            }
            // clearTags detaches ReadValues before it is attached again below, so repeated
            // beginMonitor calls do not register the handler twice. It also blanks the previous
            // tags.
            clearTags();
           
            // These ClientParameters, MachineParameters and EngineParameters are set through the
            // EasyDAClient type, not the easyDa instance, and are reapplied on every beginMonitor
            // call.
            BriviNex.EasyOpc.DataAccess.EasyDAClient.ClientParameters.ServerShutdownReconnectDelay = 2000;                
            BriviNex.EasyOpc.DataAccess.EasyDAClient.ClientParameters.ServerFailedReconnectDelay = 2000;
            BriviNex.EasyOpc.DataAccess.EasyDAClient.ClientParameters.ServerStatusCheckPeriod = 2000;
            BriviNex.EasyOpc.DataAccess.EasyDAClient.ClientParameters.ClientReconnectDelay = 2000;
            BriviNex.EasyOpc.DataAccess.EasyDAClient.MachineParameters.MachineReconnectDelay = 2000;
            BriviNex.EasyOpc.DataAccess.EasyDAClient.EngineParameters.MaxClientAge = 200;
            BriviNex.EasyOpc.DataAccess.EasyDAClient.EngineParameters.MaxTopicAge = 100;
            easyDa.ClientMode.AllowAsynchronousMethod = true;
            easyDa.ClientMode.AllowSynchronousMethod = true;
            easyDa.ClientMode.Isolated = true;
            easyDa.HoldPeriods.ItemDetach = 100;
            easyDa.HoldPeriods.ServerDetach = 0;
            easyDa.HoldPeriods.TopicRead = 120000;
            easyDa.Timeouts.ReadItem = 60000;
                                    
            easyDa.UpdateRates.ReadAutomatic = 10000;
            easyDa.ClientMode.Caller = "MBusOPCServer";

            // Define event handler                
            easyDa.ItemChanged += new EventHandler<BriviNex.EasyOpc.DataAccess.EasyDAItemChangedEventArgs>(ReadValues);

            // The tags, itemDescriptors and itemArguments arrays share one index, so itemDescriptors[i] and
            // itemArguments[i] always describe tags[i].
            tags = tagList.ToArray();
            itemDescriptors = new BriviNex.EasyOpc.DataAccess.DAItemDescriptor[tags.Length];                
            itemArguments = new BriviNex.EasyOpc.DataAccess.DAItemGroupArguments[tags.Length];


            BriviNex.EasyOpc.ServerDescriptor serverDescriptor = new BriviNex.EasyOpc.ServerDescriptor(ApplicationModel.ServerId);
            
            // Each item name follows Channel.Group_Device.Tag, and the underscore is dropped when
            // GroupName is empty. Channel "Ch1", group "G", device "Dev" and tag "T" give
            // "Ch1.G_Dev.T"; with no group they give "Ch1.Dev.T".
            for (int i=0; i < tags.Length; i++)
            {                
                // While the server is not running, each tag is flagged for first read. ReadValues
                // then shows the first bad-quality update as waiting for data instead of a bad
                // state.
                if (!VmMainWindow.Instance.ServerRunning)
                {                    
                    tags[i].IsFirstRead = true;
                }

                // Channel.Group_Device.Tag
                itemDescriptors[i] = new BriviNex.EasyOpc.DataAccess.DAItemDescriptor(tags[i].ChannelName.Clone() + "." + 
                    tags[i].GroupName + (tags[i].GroupName==""?"":"_") + tags[i].DeviceName.Clone() + "." + tags[i].TagName.Clone());
                // Every item shares one server descriptor and a group update rate of 1000. The tag
                // itself is passed as state, so ReadValues gets it back from e.State without a
                // lookup.
                itemArguments[i] = new BriviNex.EasyOpc.DataAccess.DAItemGroupArguments(
                    serverDescriptor,
                    itemDescriptors[i], 
                    new BriviNex.EasyOpc.DataAccess.DAGroupParameters(1000),
                    tags[i]);
            }
            isReading = true;                
            // Subscribe all tags in one shot
            easyDa.SubscribeMultipleItems(itemArguments);
            
        }

        /// <summary>
        /// Called for each item change of the subscription; e.State is the TagModel given in
        /// beginMonitor.
        /// </summary>
        public void ReadValues(object sender, BriviNex.EasyOpc.DataAccess.EasyDAItemChangedEventArgs e)
        {
            TagModel tag = null;
            try
            {                
                tag = e.State as TagModel;
                BriviNex.EasyOpc.DataAccess.DAVtq value = e.Vtq;
                // A Vtq with no exception is a successful update; otherwise the else branch
                // reports a read error.
                if ((value != null) && (e.Exception == null))
                {
                    // Only the first bad-quality update of a flagged tag is swallowed this way.
                    // Its quality text is set, the flag is cleared, and later bad updates take the
                    // normal path below.
                    if (value.Quality.IsBad() && tag.IsFirstRead)
                    {
                        tag.Quality = "Waiting for data...";                        
                        tag.IsFirstRead = false;
                        return;
                    }

                    //Specify what the value objects should display
                    if (value.Value != null)
                    {
                        tag.Value = value.Value.ToString();
                    }

                    //Specify how the timestamp should be displayed in the Timestamp textbox
                    if (value.Timestamp != null)
                    {
                        tag.TimeStamp = value.Timestamp.ToLocalTime().ToShortDateString() + " " + value.Timestamp.ToLocalTime().ToLongTimeString();
                    }

                    if (value.Quality != null)
                    {
                        if (value.Quality.IsBad() )
                        {
                            // A bad-quality reading clears the value written just above, so no
                            // invalid number is shown next to a Bad label.
                            tag.Value = "";
                        }
                        // The tag shows the short label from getQualityString, while the tooltip
                        // keeps the library's own quality text.
                        tag.Quality = getQualityString(value.Quality);
                        tag.QualityToolTip = value.Quality.ToString();

                    }

                    tag.Status = "";
                }
                else
                {
                    
                    // Both branches blank the value and timestamp and set "Read Error". For
                    // AccessRights 2, Status is left empty; for any other value it carries the
                    // exception text. A non-numeric AccessRights makes int.Parse throw into the
                    // catch below.
                    if (int.Parse(tag.AccessRights) == 2)                   
                    {
                        tag.Value = "";
                        tag.TimeStamp = "";
                        tag.Quality = "Read Error";                        
                        tag.QualityToolTip = e.Exception.ToString();
                        tag.Status = "";
                    }
                    else
                    {
                        tag.Value = "";
                        tag.TimeStamp = "";
                        tag.Quality = "Read Error";
                        tag.QualityToolTip = e.Exception.ToString();
                        tag.Status = e.Exception.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the update is reported through the tag's Status text.
                tag.Status = ex.Message;
            }
        }

        /// <summary>
        /// Builds the quality class (Bad, Good or Uncertain) plus an optional detail in
        /// parentheses. For example, CommFailure gives "Bad (Comm Failure)" and BadNonspecific
        /// gives just "Bad ". An unmatched status within a known class replaces the whole string
        /// instead of appending to the prefix.
        /// </summary>
        private string getQualityString(BriviNex.EasyOpc.DataAccess.DAQuality quality)
        {
            string qualityString;

            if (quality.IsBad())
            {
                qualityString = "Bad ";
                switch (quality.StatusBitField)
                {
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.BadNonspecific:
                        qualityString += "";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.ConfigError:
                        qualityString += "(Config Error)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.NotConnected:
                        qualityString += "(Not Connected)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.DeviceFailure:
                        qualityString += "(Device Failure)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.SensorFailure:
                        qualityString += "(Sensor Failure)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.LastKnown:
                        qualityString += "(Last Known Value)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.CommFailure:
                        qualityString += "(Comm Failure)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.OutOfService:
                        qualityString += "(Out of Service)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.WaitingForInitialData:
                        qualityString += "(Waiting for data)";
                        break;
                    default:
                        qualityString = "(Unknown)";
                        break;
                }
            }
            else if (quality.IsGood())
            {
                qualityString = "Good ";
                switch (quality.StatusBitField)
                {
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.GoodNonspecific:
                        qualityString += "";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.LastUsable:
                        qualityString += "(Last Usable Value)";
                        break;
                    default:
                        qualityString = "(Unknown)";
                        break;
                }
            }
            else if (quality.IsUncertain())
            {
                qualityString = "Uncertain ";
                switch (quality.StatusBitField)
                {
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.UncertainNonspecific:
                        qualityString += "";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.LastUsable:
                        qualityString += "(Last Usable Value)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.SensorCal:
                        qualityString += "(Sendsor not Accurate)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.EguExceeded:
                        qualityString += "(Eng Unit Exceed)";
                        break;
                    case BriviNex.EasyOpc.DataAccess.DAStatusChoice.Subnormal:
                        qualityString += "(Sub Normal)";
                        break;
                    default:
                        qualityString = " Unknown)";
                        break;
                }
            }
            else
            {
                qualityString = "Unknown";
            }

            return qualityString;
        }

        /// <summary>
        /// With makeDispose false, the client is kept for a later beginMonitor; with true it is
        /// disposed, and the next beginMonitor creates a new one. Exceptions are swallowed, so
        /// stopping never throws to the caller.
        /// </summary>
        public void stopMonitor(bool makeDispose)
        {
                        
            try
            {

                isReading = false;
                
                clearTags();

                if (makeDispose)
                {
                    if (easyDa != null) easyDa.Dispose();
                    easyDa = null;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal by target
        /// and method, so this detaches the handler added in beginMonitor.
        /// </summary>
        private void clearTags()
        {
            if (easyDa != null)
            {
                easyDa.UnsubscribeAllItems();
                easyDa.ItemChanged -= new EventHandler<BriviNex.EasyOpc.DataAccess.EasyDAItemChangedEventArgs>(ReadValues);
            }
            if (tags != null)
            {
                // The tags' fields are blanked rather than the array being dropped, so these
                // TagModel objects show empty text until new values arrive; only beginMonitor
                // replaces the array.
                foreach (TagModel tag in tags)
                {
                    tag.Quality = "";
                    tag.Value = "";
                    tag.TimeStamp = "";
                    tag.Status = "";
                }
            }
        }
    }
}
