/*
 * Business layer that connects the page to the crimp tool, sending each request as [CMD, OP, DATA]
 * over USB while USB is connected, else over Bluetooth. Exchange and SendRequest carry one request
 * and gather its reply text. Read, Write, Delete and Download build on them for parameters,
 * comments, crimp files and firmware. Each public operation holds the operation lock, so only one
 * request runs at a time. Failures set ErrorMessage instead of throwing, and results land in the
 * indexer, the comment properties, FileList, CurveList, Progress and BootStatus for binding. A USB
 * or Bluetooth connection callback reloads the file list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LannoLix;
using WinBluetooth;

namespace AlriRen
{
    /// <summary>
    /// The business layer behind the page, declared as the XAML resource "Metier". It talks to the
    /// crimp tool over USB while a USB device is connected, else over Bluetooth, and holds what the
    /// page shows. Operations run on the caller's thread, one at a time.
    /// </summary>
    public class Job : VMBase
    {
        /// <summary>
        /// Passed together to the WinUSB transport when it is created.
        /// </summary>
        public const string USB_GUID = "{0D6F7C29-6E7A-4B3B-9F1C-2E64A1B5C3D8}";
        public const int USB_VID = 0x1209;
        public const int USB_PID = 0xC71D;

        /// <summary>Milliseconds to wait for each reply frame.</summary>
        private const int ReplyTimeout = 1000;
        /// <summary>Bytes of DATA in one request frame: 64 less 0x24, length, CMD, OP and 0xCA.</summary>
        private const int MaxFrameData = 59;
        /// <summary>
        /// The only layout a curve's Date attribute may have; any other layout throws in ToCurve,
        /// and LoadCurves reports it as a bad crimp file.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly WinUSB usb = new WinUSB(USB_GUID, USB_VID, USB_PID);
        /// <summary>
        /// Used for every request while USB_Status is false; its status and discovery callbacks are
        /// set in the constructor.
        /// </summary>
        private readonly WinBluetoothMelvanix bluetooth = new WinBluetoothMelvanix("Dual_SPP");
        /// <summary>
        /// Held by every public operation and by RefreshFileList. Monitor locks are reentrant, so
        /// SaveFileNewCrimp can call RefreshFileList while it already holds the lock.
        /// </summary>
        private readonly object operation = new object();
        /// <summary>
        /// Backs the indexer; a command has no key until it is first read, set or loaded.
        /// </summary>
        private readonly Dictionary<EnumUpdateInfoCMD, string> values = new Dictionary<EnumUpdateInfoCMD, string>();
        /// <summary>
        /// Set in init_NotifierUSB just before the USB status callback is wired, so that callback
        /// always has a control to write to.
        /// </summary>
        private TextBox usbNotifText;
        /// <summary>
        /// True only while USB_Initialize runs, so USB_StatusChanged skips the file-list read it
        /// would otherwise start.
        /// </summary>
        private bool isUsbInitializing;

        public Job()
        {
            FileList = new AsyncObservableCollection<FilesCrimpName>();
            CurveList = new AsyncObservableCollection<Curve>();
            BT_DeviceList = new AsyncObservableCollection<string>();
            // Wired after the collections exist, because both handlers fill or reload them.
            bluetooth.status_notif = BT_StatusChanged;
            bluetooth.discovery_notif = BT_DiscoveryDone;
        }

        #region Properties

        public AsyncObservableCollection<FilesCrimpName> FileList { get; private set; }
        public AsyncObservableCollection<Curve> CurveList { get; private set; }
        public AsyncObservableCollection<string> BT_DeviceList { get; private set; }

        /// <summary>
        /// The last value read, sent or loaded for each command; an empty string when there is none.
        /// </summary>
        public string this[EnumUpdateInfoCMD cmd]
        {
            get
            {
                string value;
                // A command that was never stored reads as "" rather than throwing, so bound
                // fields show blank.
                return values.TryGetValue(cmd, out value) ? value : "";
            }
            set
            {
                values[cmd] = value;
                // "Item[]" is the property name that XAML bindings on an indexer listen for.
                // IsHTABoard and Serial are computed from the indexer, so they are raised on every
                // store too.
                OnPropertyChanged("Item[]");
                OnPropertyChanged("IsHTABoard");
                OnPropertyChanged("Serial");
            }
        }

        public bool IsHTABoard
        {
            // Trim makes surrounding whitespace in the stored name irrelevant to the comparison.
            get { return this[EnumUpdateInfoCMD.name_component].Trim() == JobConst.HTA_TYPE_BOARD; }
        }

        public string Serial
        {
            get { return this[EnumUpdateInfoCMD.SerialNumberKey]; }
        }

        string errorMessage = "";

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                // PropertyChanged is raised only on a real change; the settable properties below
                // follow the same rule.
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        bool uSB_Status;

        public bool USB_Status
        {
            get { return uSB_Status; }
            set
            {
                if (uSB_Status != value)
                {
                    uSB_Status = value;
                    OnPropertyChanged("USB_Status");
                }
            }
        }

        bool bT_Status;

        public bool BT_Status
        {
            get { return bT_Status; }
            set
            {
                if (bT_Status != value)
                {
                    bT_Status = value;
                    OnPropertyChanged("BT_Status");
                }
            }
        }

        int progress;

        /// <summary>0 to 100, following the frames of the running transfer.</summary>
        public int Progress
        {
            get { return progress; }
            set
            {
                if (progress != value)
                {
                    progress = value;
                    OnPropertyChanged("Progress");
                }
            }
        }

        string commentSAV = "";

        public string CommentSAV
        {
            get { return commentSAV; }
            set
            {
                if (commentSAV != value)
                {
                    commentSAV = value;
                    OnPropertyChanged("CommentSAV");
                }
            }
        }

        string commentCustomer = "";

        public string CommentCustomer
        {
            get { return commentCustomer; }
            set
            {
                if (commentCustomer != value)
                {
                    commentCustomer = value;
                    OnPropertyChanged("CommentCustomer");
                }
            }
        }

        bool isFileReading;

        /// <summary>True while a crimp file is parsed.</summary>
        public bool IsFileReading
        {
            get { return isFileReading; }
            set
            {
                if (isFileReading != value)
                {
                    isFileReading = value;
                    OnPropertyChanged("IsFileReading");
                }
            }
        }

        uint bootAddress;

        /// <summary>Address of the firmware record being written.</summary>
        public uint BootAddress
        {
            get { return bootAddress; }
            set
            {
                if (bootAddress != value)
                {
                    bootAddress = value;
                    OnPropertyChanged("BootAddress");
                }
            }
        }

        BootState bootStatus = BootState.Reset;

        public BootState BootStatus
        {
            get { return bootStatus; }
            set
            {
                if (bootStatus != value)
                {
                    bootStatus = value;
                    OnPropertyChanged("BootStatus");
                }
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Watches USB arrival and removal through the given control and writes the connection
        /// state into it.
        /// </summary>
        public void init_NotifierUSB(TextBox notifierText)
        {
            usbNotifText = notifierText;
            usb.status_notif = USB_StatusChanged;
            // WinUSB reports a device found at start-up, and the state is written again below, so
            // the file list is read once, after USB_Initialize has returned.
            isUsbInitializing = true;
            usb.USB_Initialize(notifierText);
            isUsbInitializing = false;
            USB_StatusChanged(usb.Status);
        }

        private void USB_StatusChanged(WinUSB.DeviceState status)
        {
            USB_Status = status == WinUSB.DeviceState.Connected;
            // GetProductString is only asked for while connected.
            usbNotifText.Text = USB_Status ? "Connected: " + usb.GetProductString() : "Disconnected";
            if (USB_Status && !isUsbInitializing)
            {
                RefreshFileList();
            }
        }

        public void BT_SearchDevice()
        {
            bluetooth.SearchDevices();
        }

        public void BT_ConnectDevice(string name)
        {
            bluetooth.ConnectDevice(name);
        }

        private void BT_DiscoveryDone(List<string> devices, WinBluetoothMelvanix.CmdBgState state, string message)
        {
            // An interim report while discovery still runs; the list and the error message are
            // left alone until a final state arrives.
            if (state == WinBluetoothMelvanix.CmdBgState.Searching_device)
            {
                return;
            }
            // A null list keeps the previous names, and a non-null one replaces them all, even
            // when the final state is a failure.
            if (devices != null)
            {
                BT_DeviceList.Clear();
                foreach (string name in devices)
                {
                    BT_DeviceList.Add(name);
                }
            }
            // For example, a failed state with message "m" gives "Bluetooth: <state> (m)"; an
            // empty message drops the parentheses.
            if (state != WinBluetoothMelvanix.CmdBgState.Discovery_OK)
            {
                ErrorMessage = "Bluetooth: " + state + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")");
            }
        }

        private void BT_StatusChanged(WinBluetoothMelvanix.DeviceState status)
        {
            BT_Status = status == WinBluetoothMelvanix.DeviceState.Connected;
            // A disconnection only clears the flag; FileList keeps its last contents.
            if (BT_Status)
            {
                RefreshFileList();
            }
        }

        /// <summary>Stops and releases both transports.</summary>
        public void DisposeRessource()
        {
            // Both transports are stopped first, then the flags are cleared through their setters,
            // so the page sees both as disconnected.
            usb.USB_dispose();
            usb.Status = WinUSB.DeviceState.Disconnected;
            bluetooth.BT_dispose();
            bluetooth.dispose();
            bluetooth.BT_Disconnect();
            USB_Status = false;
            BT_Status = false;
        }

        #endregion

        #region Frames

        /// <summary>
        /// Sends [CMD, OP, DATA] and gathers the reply frames of CMD up to the empty one that ends
        /// them. Null, with ErrorMessage set, when no device is connected or no reply came in time.
        /// </summary>
        private string Exchange(byte cmd, EnumStat op, byte[] data)
        {
            // Taken once, so every frame of this exchange uses the transport that carried the
            // request, even if the USB state changes meanwhile.
            bool overUsb = USB_Status;
            if (!SendRequest(overUsb, cmd, op, data))
            {
                return null;
            }
            StringBuilder text = new StringBuilder();
            // The wait limit applies to each frame, not to the whole reply. A long reply may take
            // several ReplyTimeout periods as long as frames keep coming.
            while (true)
            {
                int count, frameId;
                byte[] frame = overUsb ? usb.USB_ReceiveData(ReplyTimeout, out count, out frameId)
                                       : bluetooth.BT_ReceiveData(ReplyTimeout, out count, out frameId);
                if (frame == null)
                {
                    ErrorMessage = "No reply from the device.";
                    return null;
                }
                // Frames with another id are dropped, and reading goes on.
                if (frameId == cmd)
                {
                    // An empty frame of this CMD ends the reply. For WRITE and DELETE it is the
                    // whole reply, so they return "".
                    if (count == 0)
                    {
                        return text.ToString();
                    }
                    // Math.Min keeps a count larger than the buffer from reading past it.
                    text.Append(Encoding.ASCII.GetString(frame, 0, Math.Min(count, frame.Length)));
                }
            }
        }

        private bool SendRequest(bool overUsb, byte cmd, EnumStat op, byte[] data)
        {
            // Either flag is enough. When USB is down, overUsb is false and the request goes over
            // Bluetooth.
            if (!USB_Status && !BT_Status)
            {
                ErrorMessage = "No device connected.";
                return false;
            }
            // For example, CMD 5 with DATA "ab" gives [5, (byte)op, 'a', 'b'], four bytes in all.
            byte[] request = new byte[data.Length + 2];
            request[0] = cmd;
            request[1] = (byte)op;
            Array.Copy(data, 0, request, 2, data.Length);
            if (!(overUsb ? usb.USB_SendData(request, ReplyTimeout) : bluetooth.BT_SendData(request, ReplyTimeout)))
            {
                ErrorMessage = "The device did not take the request.";
                return false;
            }
            return true;
        }

        private string Read(byte cmd, string data)
        {
            return Exchange(cmd, EnumStat.READ, Encoding.ASCII.GetBytes(data));
        }

        private bool Delete(byte cmd)
        {
            // Success depends only on a reply arriving; its text is discarded.
            return Exchange(cmd, EnumStat.DELETE, new byte[0]) != null;
        }

        /// <summary>Appends text to the register of cmd, in as many WRITE frames as it needs.</summary>
        private bool Write(byte cmd, string text, bool showProgress)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            // Each chunk is appended by the device to the register. For example, 130 bytes go as
            // 59 + 59 + 12 in three WRITE exchanges. Empty text sends nothing and returns true.
            for (int sent = 0; sent < bytes.Length; sent += MaxFrameData)
            {
                byte[] data = bytes.Skip(sent).Take(MaxFrameData).ToArray();
                if (Exchange(cmd, EnumStat.WRITE, data) == null)
                {
                    return false;
                }
                if (showProgress)
                {
                    // For the 130-byte example, Progress goes 45, 90, 100; integer division rounds
                    // down.
                    Progress = (sent + data.Length) * 100 / bytes.Length;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a crimp file in the transport's interrupt mode, parsing the raw packets that the
        /// transport queues: 0x24, payload length + 1, frame id, payload.
        /// </summary>
        private string Download(string name)
        {
            // Frames in this mode arrive as raw packets, so the 0x24 start, length and id are
            // checked here rather than by the transport.
            byte cmd = (byte)msg.CrimpFile;
            bool overUsb = USB_Status;
            Progress = 0;
            if (overUsb)
            {
                usb.USB_Set_Interrupt(0);
            }
            else if (BT_Status)
            {
                bluetooth.BT_Set_Interrupt(0);
            }
            try
            {
                if (!SendRequest(overUsb, cmd, EnumStat.READ, Encoding.ASCII.GetBytes(name)))
                {
                    return null;
                }
                StringBuilder text = new StringBuilder();
                // Reset after each data packet, so only a silence longer than ReplyTimeout ends
                // the download, not its total length.
                DateTime deadline = DateTime.Now.AddMilliseconds(ReplyTimeout);
                while (DateTime.Now < deadline)
                {
                    int count, frameId;
                    byte[] packet = overUsb ? usb.USB_ReceiveData_Interrupt(ReplyTimeout, out count, out frameId)
                                            : bluetooth.BT_ReceiveData_Interrupt(ReplyTimeout, out count, out frameId);
                    if (packet == null)
                    {
                        // Gives up the time slice so an empty queue does not make the loop spin.
                        Thread.Sleep(1);
                    }
                    else if (count >= 3 && packet[0] == 0x24 && packet[2] == cmd && packet[1] > 0)
                    {
                        // A length of 1 covers only the frame id: this is the empty frame that
                        // ends the file.
                        if (packet[1] == 1)
                        {
                            Progress = 100;
                            return text.ToString();
                        }
                        // For example, [0x24, 4, cmd, 'a', 'b', 'c', …] appends "abc". Packets
                        // with another id or start byte are skipped and do not extend the
                        // deadline.
                        text.Append(Encoding.ASCII.GetString(packet, 3, Math.Min(packet[1] - 1, count - 3)));
                        deadline = DateTime.Now.AddMilliseconds(ReplyTimeout);
                    }
                }
                ErrorMessage = "No reply from the device.";
                return null;
            }
            finally
            {
                // Whatever the outcome, the transport that was switched to interrupt mode is put
                // back to polling.
                if (overUsb)
                {
                    usb.USB_Set_Polling();
                }
                else if (BT_Status)
                {
                    bluetooth.BT_Set_Polling();
                }
            }
        }

        #endregion

        #region Parameters

        /// <summary>Reads each of the first lenght_array commands into Data[i] and the indexer.</summary>
        public void GetInfo(UpdateInfoStruct info)
        {
            lock (operation)
            {
                Progress = 0;
                // With four commands, Progress goes 25, 50, 75, 100. A zero-length array sends
                // nothing and divides by nothing.
                for (int i = 0; i < info.lenght_array; i++)
                {
                    string value = Read((byte)info.enumCMD[i], "");
                    if (value == null)
                    {
                        // The first failure stops the loop; values read before it stay in Data and
                        // the indexer, and ErrorMessage is already set.
                        return;
                    }
                    info.Data[i] = value;
                    this[info.enumCMD[i]] = value;
                    Progress = (i + 1) * 100 / info.lenght_array;
                }
            }
        }

        /// <summary>
        /// Clears each command's register, then writes Data[i] when there is one, so that a command
        /// without a value (a reset) leaves its register empty.
        /// </summary>
        public void SetInfo(UpdateInfoStruct info)
        {
            lock (operation)
            {
                Progress = 0;
                for (int i = 0; i < info.lenght_array; i++)
                {
                    byte cmd = (byte)info.enumCMD[i];
                    // A null value counts as empty, so that command is only cleared.
                    string value = info.Data[i] ?? "";
                    // Write is tried only when Delete succeeded, and only for non-empty values.
                    // Either failure stops the loop, leaving earlier commands changed on the
                    // device.
                    if (!Delete(cmd) || (value != "" && !Write(cmd, value, false)))
                    {
                        return;
                    }
                    // The indexer changes only after the device accepted the value.
                    this[info.enumCMD[i]] = value;
                    Progress = (i + 1) * 100 / info.lenght_array;
                }
            }
        }

        public void SaveFileXLM_Parametre(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Parameters");
                doc.AppendChild(root);
                // One Param element per stored command, named by its enum name, so
                // LoadFileXLM_Parametre can parse it back. The operation lock is not taken here.
                foreach (KeyValuePair<EnumUpdateInfoCMD, string> value in values)
                {
                    XmlElement param = doc.CreateElement("Param");
                    param.SetAttribute("Cmd", value.Key.ToString());
                    param.SetAttribute("Value", value.Value);
                    root.AppendChild(param);
                }
                doc.Save(path);
            }
            catch (Exception e)
            {
                ErrorMessage = "Cannot save the parameter file: " + e.Message;
            }
        }

        /// <summary>Puts the file's values into the indexer, where the page shows them and Update sends them.</summary>
        public void LoadFileXLM_Parametre(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Without a resolver, the document cannot pull in external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(path);
                foreach (XmlElement param in doc.GetElementsByTagName("Param"))
                {
                    // An unknown Cmd name makes Enum.Parse throw. Params before it are already
                    // stored, and the rest are skipped by the catch.
                    this[(EnumUpdateInfoCMD)Enum.Parse(typeof(EnumUpdateInfoCMD), param.GetAttribute("Cmd"))] = param.GetAttribute("Value");
                }
            }
            catch (Exception e)
            {
                ErrorMessage = "Cannot load the parameter file: " + e.Message;
            }
        }

        #endregion

        #region Comments

        /// <summary>The register that keeps a comment: the code of its data, whichever of its three codes is given.</summary>
        private static byte CommentRegister(UInt16 cmd)
        {
            // Only this comparison picks the register. Every SAV code must be no greater than
            // delCommentSAV, and every customer code greater.
            return cmd <= (UInt16)msg.delCommentSAV ? (byte)msg.dataCommentSAV : (byte)msg.dataCommentClient;
        }

        /// <summary>dataComment… appends DATA to that comment; delComment… clears it.</summary>
        public void setCommentMaint(SerialFrame frame)
        {
            lock (operation)
            {
                Progress = 0;
                bool isDelete = frame.CMD == (UInt16)msg.delCommentSAV || frame.CMD == (UInt16)msg.delCommentClient;
                // An empty or null DATA makes Write send nothing and succeed, so Progress still
                // reaches 100.
                if (isDelete ? Delete(CommentRegister(frame.CMD)) : Write(CommentRegister(frame.CMD), frame.DATA ?? "", true))
                {
                    Progress = 100;
                }
            }
        }

        /// <summary>getComment… reads that comment into CommentSAV or CommentCustomer.</summary>
        public void LoadComment(SerialFrame frame)
        {
            lock (operation)
            {
                Progress = 0;
                byte register = CommentRegister(frame.CMD);
                string text = Read(register, "");
                if (text == null)
                {
                    return;
                }
                // The register, not the given code, decides which property receives the text.
                if (register == (byte)msg.dataCommentSAV)
                {
                    CommentSAV = text;
                }
                else
                {
                    CommentCustomer = text;
                }
                Progress = 100;
            }
        }

        #endregion

        #region Crimp files

        /// <summary>Lists the device's recorded crimp files, one "name;date" line each.</summary>
        private bool RefreshFileList()
        {
            lock (operation)
            {
                // The pattern "*" asks the device for its file list instead of a register's text.
                string list = Read((byte)msg.CrimpFile, "*");
                if (list == null)
                {
                    return false;
                }
                FileList.Clear();
                // Both line ends are split and empty entries removed, so "\n" and "\r\n" lists
                // parse alike.
                foreach (string line in list.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = line.Split(';');
                    // Each file gets its position in the new list as index.
                    FilesCrimpName file = new FilesCrimpName(parts[0], FileList.Count);
                    // A line without ';' gets an empty date.
                    file.DateFile = parts.Length > 1 ? parts[1] : "";
                    FileList.Add(file);
                }
                return true;
            }
        }

        /// <summary>Downloads the named crimp file and shows its curves instead of the current ones.</summary>
        public void getCrimpFileNew(string name)
        {
            lock (operation)
            {
                string content = Download(name);
                if (content != null)
                {
                    CurveList.Clear();
                    LoadCurves(content);
                }
            }
        }

        /// <summary>Downloads the newest crimp file, writes it to path and shows its curves.</summary>
        public void SaveFileNewCrimp(string path)
        {
            lock (operation)
            {
                if (!RefreshFileList())
                {
                    return;
                }
                // Ordinal string order matches time order for fixed-width, year-first dates like
                // DateFormat. Empty dates sort last, and among equal dates the first listed wins,
                // because the sort is stable.
                FilesCrimpName newest = FileList.OrderByDescending(f => f.DateFile, StringComparer.Ordinal).FirstOrDefault();
                if (newest == null)
                {
                    ErrorMessage = "No crimp file on the device.";
                    return;
                }
                string content = Download(newest.NameFile);
                if (content == null)
                {
                    return;
                }
                try
                {
                    // The curves are replaced only after the file is written, so a write failure
                    // keeps the current curves.
                    File.WriteAllText(path, content);
                }
                catch (Exception e)
                {
                    ErrorMessage = "Cannot write the crimp file: " + e.Message;
                    return;
                }
                CurveList.Clear();
                LoadCurves(content);
            }
        }

        /// <summary>Adds the curves of a crimp file on disk to CurveList.</summary>
        public void UpdateDataFromXML(string path)
        {
            lock (operation)
            {
                string content;
                try
                {
                    content = File.ReadAllText(path);
                }
                catch (Exception e)
                {
                    ErrorMessage = "Cannot read the crimp file: " + e.Message;
                    return;
                }
                // Unlike the download methods, this adds to the curves already shown instead of
                // clearing them.
                LoadCurves(content);
            }
        }

        /// <summary>
        /// Parses &lt;CrimpFile&gt;&lt;Curve …&gt;&lt;Point T I F U P/&gt;…&lt;/Curve&gt;…&lt;/CrimpFile&gt;. Each
        /// curve's four series share X = T; the point count and each series' bounds come from the
        /// points.
        /// </summary>
        private void LoadCurves(string content)
        {
            IsFileReading = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(content);
                // If one curve fails to parse, the curves added before it stay in CurveList.
                foreach (XmlElement curve in doc.GetElementsByTagName("Curve"))
                {
                    CurveList.Add(ToCurve(curve));
                }
            }
            catch (Exception e)
            {
                // Also catches the format errors thrown by ToCurve for a missing or malformed
                // attribute, since GetAttribute returns "" for a missing one.
                ErrorMessage = "Bad crimp file: " + e.Message;
            }
            finally
            {
                IsFileReading = false;
            }
        }

        private static Curve ToCurve(XmlElement curve)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            // Only Point elements inside this curve are taken, in document order.
            List<XmlElement> points = curve.GetElementsByTagName("Point").Cast<XmlElement>().ToList();
            PointD[] intensity = Series(points, "I");
            PointD[] torque = Series(points, "F");
            PointD[] tension = Series(points, "U");
            PointD[] powers = Series(points, "P");
            // Every number is parsed with the invariant culture, so a '.' decimal point and no
            // group separators are expected whatever the machine's locale.
            return new Curve(uint.Parse(curve.GetAttribute("Number"), invariant),
                ushort.Parse(curve.GetAttribute("Return_Type"), invariant), curve.GetAttribute("GPS"),
                short.Parse(curve.GetAttribute("Temperature"), invariant), ushort.Parse(curve.GetAttribute("VBatt"), invariant),
                DateTime.ParseExact(curve.GetAttribute("Date"), DateFormat, invariant), curve.GetAttribute("Error_Type"),
                (ushort)points.Count, intensity, torque, tension, powers,
                Max(intensity), Min(intensity), Max(torque), Min(torque), Max(tension), Min(tension), Max(powers), Min(powers),
                uint.Parse(curve.GetAttribute("P_Max"), invariant), ushort.Parse(curve.GetAttribute("Time_duration"), invariant));
        }

        private static PointD[] Series(List<XmlElement> points, string attribute)
        {
            // Each series has one point per Point element, with X = T. A Point missing T or the
            // series attribute throws.
            return points.Select(p => new PointD
            {
                X = double.Parse(p.GetAttribute("T"), CultureInfo.InvariantCulture),
                Y = double.Parse(p.GetAttribute(attribute), CultureInfo.InvariantCulture)
            }).ToArray();
        }

        private static double Max(PointD[] series)
        {
            // An empty series reports 0, where Enumerable.Max would throw.
            return series.Length == 0 ? 0 : series.Max(p => p.Y);
        }

        private static double Min(PointD[] series)
        {
            return series.Length == 0 ? 0 : series.Min(p => p.Y);
        }

        #endregion

        #region Firmware

        /// <summary>
        /// Checks every record of an Intel HEX file, then clears the device's firmware and writes
        /// the records one by one, showing each one's address.
        /// </summary>
        public void setFileHex(string path)
        {
            lock (operation)
            {
                Progress = 0;
                BootStatus = BootState.Reset;
                string[] lines;
                try
                {
                    // Blank lines and surrounding whitespace are dropped, so record numbers in
                    // errors count non-blank lines only.
                    lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != "").ToArray();
                }
                catch (Exception e)
                {
                    ErrorMessage = "Cannot read the HEX file: " + e.Message;
                    BootStatus = BootState.Error;
                    return;
                }
                byte[][] records = lines.Select(ParseRecord).ToArray();
                // The first invalid record, shown 1-based with its text. Nothing is sent to the
                // device unless every record is valid.
                int bad = Array.IndexOf(records, null);
                if (bad >= 0)
                {
                    ErrorMessage = "Bad HEX record " + (bad + 1) + ": " + lines[bad];
                    BootStatus = BootState.Error;
                    return;
                }

                // The device's firmware is cleared only after the whole file has been checked.
                BootStatus = BootState.Cleaning;
                if (!Delete((byte)msg.Firmware))
                {
                    BootStatus = BootState.Error;
                    return;
                }
                BootStatus = BootState.Appli_Writing;
                uint upperAddress = 0;
                for (int i = 0; i < records.Length; i++)
                {
                    byte[] record = records[i];
                    // Type 04 gives the upper 16 bits of a linear address. For example, data 08 00
                    // gives 0x08000000 for the records that follow.
                    if (record[3] == 0x04)
                    {
                        upperAddress = (uint)(record[4] << 24 | record[5] << 16);
                    }
                    else if (record[3] == 0x02)
                    {
                        // Type 02 gives a segment, shifted left by 4. For example, data 10 00
                        // gives 0x10000.
                        upperAddress = (uint)(record[4] << 8 | record[5]) << 4;
                    }
                    // For example, 0x08000000 plus a record address of 0x1234 shows 0x08001234.
                    // Address records show their own field added to the new upper part.
                    BootAddress = upperAddress + (uint)(record[1] << 8 | record[2]);
                    // The record's text line is sent, not its parsed bytes. A line longer than
                    // MaxFrameData is split by Write into several appended frames.
                    if (!Write((byte)msg.Firmware, lines[i], false))
                    {
                        BootStatus = BootState.Error;
                        return;
                    }
                    Progress = (i + 1) * 100 / records.Length;
                }
                Progress = 100;
                BootStatus = BootState.End;
            }
        }

        /// <summary>
        /// The bytes of ":" count, address, type, data, checksum; null unless they are all hex, the
        /// count fits and every byte sums to zero modulo 256.
        /// </summary>
        private static byte[] ParseRecord(string line)
        {
            // A record is ':' followed by pairs of hex digits, so its length is odd. It is at
            // least 11, for the five fixed bytes: count, two address bytes, type and checksum.
            if (line.Length < 11 || line[0] != ':' || line.Length % 2 == 0)
            {
                return null;
            }
            byte[] bytes = new byte[(line.Length - 1) / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return null;
                }
            }
            // The count must equal the bytes beyond those five. For example, ":00000001FF" has
            // count 0 and 5 bytes, and 0+0+0+1+0xFF = 256 ≡ 0, so it passes.
            if (bytes[0] + 5 != bytes.Length || bytes.Sum(b => (int)b) % 256 != 0)
            {
                return null;
            }
            return bytes;
        }

        #endregion
    }
}
