/*
 * Discovers nearby Bluetooth devices, connects to one by name over the serial-port service, and
 * exchanges framed byte messages with it. SearchDevices and ConnectDevice share one
 * BackgroundWorker. The _CmdBG field picks both the branch DoWork runs and the callback
 * RunWorkerCompleted raises. Connecting searches the device list left by an earlier discovery, so
 * discovery has to come first. Received data is read either directly with BT_ReceiveData, or,
 * after BT_Set_Interrupt, by a background thread that queues raw chunks for
 * BT_ReceiveData_Interrupt to dequeue. BT_Set_Polling stops that thread and drains both the queue
 * and the stream.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using System.Net.Sockets;

using System.Threading;

using InTheHand.Net;

using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;


namespace WinBluetooth
{
    public class WinBluetoothMelvanix
    {

        /// <summary>
        /// Raised from RunWorkerCompleted with the final connection state of a connect attempt.
        /// </summary>
        public delegate void BT_Connection_notif(DeviceState status);
        /// <summary>
        /// Raised with device names after a discovery, and with a null list plus a state and
        /// message for the searching, missing-adapter, busy and exception cases.
        /// </summary>
        public delegate void BT_Discovery_notif(List<String> devices, CmdBgState sts, String msg);

        public BT_Connection_notif status_notif;
        public BT_Discovery_notif discovery_notif;

        public enum CmdBgState
        {
            /// <summary>
            /// Initial state (nothing found no errors)
            /// </summary>
            Searching_device = 0,
            /// <summary>
            /// Devices found
            /// </summary>
            Discovery_OK,
            /// <summary>
            /// No adaptator detected
            /// </summary>
            NO_Adaptator,
            /// <summary>
            /// A thread is still busy
            /// </summary>
            Thread_Busy,
            /// <summary>
            /// An exception has occured 
            /// </summary>
            Exception_Err
        };

        /// <summary>
        /// Result of the last discovery, passed to discovery_notif on completion; a discovery that
        /// finds no device also sets NO_Adaptator.
        /// </summary>
        private CmdBgState _CmdBgState = CmdBgState.NO_Adaptator;

        public enum DeviceState
        {
            /// <summary>
            /// Connected
            /// </summary>
            Connected = 0,
            /// <summary>
            /// Device Not Connected
            /// </summary>
            Disconnected,
            /// <summary>
            /// A thread is still running
            /// </summary>
            Thread_Busy,
            /// <summary>
            /// An error has occured during the connection
            /// </summary>
            Error_unknown
        };

        /// <summary>
        /// Written on the worker thread and reported by RunWorkerCompleted, but only after a
        /// Try_Connect run.
        /// </summary>
        DeviceState _DeviceState = DeviceState.Disconnected;

        public enum CmdBg
        {
            Discovery = 0,
            Try_Connect
        };

        /// <summary>
        /// Read by both DoWork and RunWorkerCompleted, so it must not change between them; the busy
        /// checks in SearchDevices and ConnectDevice refuse new requests while the worker runs.
        /// </summary>
        CmdBg _CmdBG;

        /// <summary>
        /// Compared exactly against each discovered DeviceName.
        /// </summary>
        String NameDevice = "Dual_SPP";

        /// <summary>
        /// Each instance has its own reader thread, stopped through its own flag.
        /// </summary>
        Thread _threadInterrupt;
        /// <summary>
        /// Loop condition of threadCallback; clearing it makes the reader exit after its current
        /// read.
        /// </summary>
        bool _enableInterrupt = false;

        /// <summary>
        /// Shared by the worker, the send and receive methods and the reader thread; replaced on
        /// every discovery and on disconnect.
        /// </summary>
        public BluetoothClient bluetooth;
        /// <summary>
        /// Kept so BT_Disconnect can remove the pairing of the connected device.
        /// </summary>
        private BluetoothAddress DeviceAddress;

        /// <summary>
        /// Set only when a connect succeeds; the reader thread takes its own stream from the client
        /// instead.
        /// </summary>
        Stream bluetoothStream;

        /// <summary>
        /// Filled by the reader thread, emptied by BT_ReceiveData_Interrupt and BT_Set_Polling.
        /// </summary>
        ConcurrentQueue<byte[]> RecFramesQueue;
        /// <summary>
        /// Only stored by BT_Set_Interrupt and returned by BT_Get_MinFrame.
        /// </summary>
        ushort u16MinFrameToRec = 25;

        public WinBluetoothMelvanix(String nameDevice)
        {
            NameDevice = nameDevice;
            RecFramesQueue = new ConcurrentQueue<byte[]>();

            // One worker is created and reused, so only one discovery or connect can run at a
            // time.
            bwDiscoverDevices = new BackgroundWorker();
            bwDiscoverDevices.DoWork += bwDiscoverDevices_DoWork;
            bwDiscoverDevices.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwDiscoverDevices_RunWorkerCompleted);
        }

        /// <summary>
        /// Closes only the stream; the client and the reader thread are left running.
        /// </summary>
        public void dispose()
        {
            if (bluetoothStream != null)
            {
                bluetoothStream.Close();
                bluetoothStream.Dispose();
            }
        }

        void NotificationStatus(DeviceState status)
        {
            // Invoked on whichever thread calls this, which is the worker thread on the exception
            // path.
            if (status_notif != null)
            {
                status_notif(status);
            }
        }

        void NotificationDiscovery(List<String> devices, CmdBgState sts, String msg)
        {
            if (discovery_notif != null)
            {
                discovery_notif(devices, sts, msg);
            }
        }

        public Boolean SearchDevices()
        {
            // Sent before any check, so listeners see Searching_device even when the call then
            // fails.
            NotificationDiscovery(null, CmdBgState.Searching_device, "");

            if (!BluetoothRadio.IsSupported)
            {
                NotificationDiscovery(null, CmdBgState.NO_Adaptator, "");
                return false;
            }

            // _CmdBG is set after the busy check, so a refused request leaves the branch that the
            // running worker reports on when it completes.
            if (bwDiscoverDevices.IsBusy)
            {
                NotificationDiscovery(null, CmdBgState.Thread_Busy, "");
                return false;
            }

            _CmdBG = CmdBg.Discovery;
            bwDiscoverDevices.RunWorkerAsync();
            return true;
        }

        public Boolean ConnectDevice(String name)
        {
            // Stored before the checks, so even a refused call changes the name a later connect
            // looks for.
            NameDevice = name;
            if (!BluetoothRadio.IsSupported)
            {
                // Pre-start failures of a connect go to discovery_notif, not status_notif.
                NotificationDiscovery(null, CmdBgState.NO_Adaptator, "");
                return false;
            }

            if (bwDiscoverDevices.IsBusy)
            {
                NotificationDiscovery(null, CmdBgState.Thread_Busy, "");
                return false;
            }

            // No new search is made; the device list from the last discovery is used.
            _CmdBG = CmdBg.Try_Connect;
            bwDiscoverDevices.RunWorkerAsync();
            return true;
        }

        BluetoothDeviceInfo[] BTDeviceInfos;

        BackgroundWorker bwDiscoverDevices;

        void bwDiscoverDevices_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                switch (_CmdBG)
                {
                    case CmdBg.Discovery:
                        {
                            if (bluetooth != null)
                            {
                                // Closing the old client ends any connection it held.
                                bluetooth.Close();
                                bluetooth.Dispose();
                            }
                            bluetooth = new BluetoothClient();

                            // The argument caps the result at five devices.
                            BTDeviceInfos = bluetooth.DiscoverDevices(5);

                            // An empty result is reported as NO_Adaptator, not as a separate
                            // not-found state.
                            if (BTDeviceInfos.Length > 0)
                            {
                                _CmdBgState = CmdBgState.Discovery_OK;
                                e.Result = true;
                            }
                            else
                            {
                                _CmdBgState = CmdBgState.NO_Adaptator;
                                e.Result = false;
                            }
                        }
                        break;

                    case CmdBg.Try_Connect:
                        {
                            // A client exists only after a discovery or BT_Disconnect, so without
                            // one the attempt ends as Disconnected.
                            if (bluetooth == null)
                            {
                                _DeviceState = DeviceState.Disconnected;
                                e.Result = false;
                                break;
                            }

                            BluetoothDeviceInfo device = null;
                            // The first exact name match wins, so duplicate names resolve in
                            // discovery order.
                            foreach (BluetoothDeviceInfo dev in BTDeviceInfos)
                            {
                                if (dev.DeviceName == NameDevice)
                                {
                                    device = dev;
                                    break;
                                }
                            }

                            if (device == null)
                            {
                                e.Result = false;
                                _DeviceState = DeviceState.Disconnected;
                                break;
                            }

                            // An existing connection is kept as is and reported Connected; the
                            // matched device is not compared with it.
                            if (!bluetooth.Connected)
                            {
                                bluetooth.SetPin("1234");
                                bluetooth.Connect(device.DeviceAddress, BluetoothService.SerialPort);

                                // The stream is captured only here, right after Connect succeeds.
                                bluetoothStream = bluetooth.GetStream();

                                DeviceAddress = device.DeviceAddress;
                            }

                            e.Result = true;
                            _DeviceState = DeviceState.Connected;
                        }
                        break;
                }
            }
            catch (Exception exp)
            {
                // For Try_Connect, the exception is reported twice: immediately through
                // discovery_notif, then as Error_unknown through status_notif on completion.
                e.Result = false;
                _DeviceState = DeviceState.Error_unknown;
                NotificationDiscovery(null, CmdBgState.Exception_Err, exp.Message);
            }
        }

        /// <summary>
        /// Runs after the worker finishes. If discovery threw before the list was assigned,
        /// BTDeviceInfos is null and the worker has already reported the exception.
        /// </summary>
        void bwDiscoverDevices_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the starting thread's synchronization context when
            // there is one, otherwise on a pool thread.
            switch (_CmdBG)
            {
                case CmdBg.Discovery:
                    {
                        if (BTDeviceInfos == null)
                        {
                            break;
                        }
                        List<String> names = new List<string>();
                        foreach (BluetoothDeviceInfo device in BTDeviceInfos)
                        {
                            names.Add(device.DeviceName);
                        }

                        NotificationDiscovery(names, _CmdBgState, "");
                    }
                    break;

                case CmdBg.Try_Connect:
                    NotificationStatus(_DeviceState);
                    break;
            }

        }

        public Boolean BT_SendData(byte[] Data, int timeout)
        {
            // Frame layout is 0x24, a length byte, the data, then 0xCA; three data bytes give a
            // six-byte frame.
            byte[] tblSend = new byte[Data.Length + 3];
            int i = 0;

            if (bluetooth == null)
            {
                 return false;
            }

            if (bluetoothStream == null)
            {
                return false;
            }

            if (!bluetooth.Connected)
            {
                return false;
            }

            try
            {
                tblSend[0] = 0x24; 
                // The cast keeps only the low 8 bits, so a 300-byte payload records 44.
                tblSend[1] = (byte)Data.Length; 

                for (i = 0; i < Data.Length; i++)
                {
                    tblSend[2 + i] = Data[i];
                }

                tblSend[2 + Data.Length] = 0xCA;

                // Milliseconds; the setting stays on the shared stream after this call.
                bluetoothStream.WriteTimeout = timeout;
                bluetoothStream.Write(tblSend, 0, tblSend.Length);
                bluetoothStream.Flush();

                return true;
            }
            catch
            {
               
            }

            // Reached only when the write throws; the exception detail is discarded.
            return false;
        }


        /// <summary>
        /// Parses one read as 0x24, a length byte counting the id plus data, the id, then data;
        /// bytes 24 04 07 A B C give Frame_Id 7 and a three-byte payload.
        /// </summary>
        public byte[] BT_ReceiveData(int timeout, out int nb_data_read, out int Frame_Id)
        {
            byte firstValue = 0x00;
            byte[] payload = null;
            byte[] readBuffer = new byte[64];
            int FrameLgth = 0;

            Frame_Id = 0;

            nb_data_read = 0;

            if (bluetooth == null)
            {
                return null;
            }

            if (bluetoothStream == null)
            {
                return null;
            }

            if (!bluetooth.Connected)
            {
                return null;
            }


            try
            {
                bluetoothStream.Flush();
                bluetoothStream.ReadTimeout = timeout;
                // A single read of up to 64 bytes; a frame split across reads is not joined, and
                // bytes after the first frame are not kept.
                bluetoothStream.Read(readBuffer, 0, 64);

                firstValue = readBuffer[0];

                if (firstValue == 0x24)
                {
                    FrameLgth = readBuffer[1] - 1;
                    nb_data_read = FrameLgth;
                    payload = new byte[FrameLgth];
                    Frame_Id = readBuffer[2];

                    // The copy stops at 61 bytes (64 minus the 3 header bytes), while nb_data_read
                    // still reports the declared length.
                    for (int i = 0; i < nb_data_read && i < (readBuffer.Length - 3); i++)
                    {
                        payload[i] = readBuffer[3 + i];
                    }
                }
                else
                {
                    // Any read whose first byte is not 0x24 is dropped and reported as zero
                    // length.
                    payload = null;
                    nb_data_read = 0;
                    Frame_Id = 0;
                }
            }
            catch
            {
                // A read timeout ends here with null and zero, which clearBufferRead uses as its
                // stop signal.
                payload = null;
                nb_data_read = 0;
                Frame_Id = 0;
            }

            return payload;
        }

        public UInt16 BT_Get_MinFrame()
        {
            return u16MinFrameToRec;
        }

        /// <summary>
        /// Returns at once: the oldest queued chunk, or null and zero length when empty. Frame_Id
        /// stays 0 because chunks are not parsed.
        /// </summary>
        public byte[] BT_ReceiveData_Interrupt(int timeout, out int nb_data_read, out int Frame_Id)
        {
            nb_data_read = 0;
            Frame_Id = 0;
            byte[] ret = null;

            lock (RecFramesQueue)
            {
                if (RecFramesQueue.Count > 0)
                {
                    // The ConcurrentQueue keeps this dequeue consistent with the reader thread's
                    // unlocked Enqueue.
                    if (RecFramesQueue.TryDequeue(out ret))
                    {
                        nb_data_read = ret.Length;
                    }
                }
            }
             

            return ret;
        }


        public Boolean BT_Disconnect()
        {
            Boolean bret = true;
            try
            {
                // With no client this throws, and the catch returns false.
                bluetooth.Close();
                // A closed client cannot connect again, so a new one waits for the next connection.
                bluetooth = new BluetoothClient();
                // Unpairs the stored address; the reader thread is not stopped here.
                BluetoothSecurity.RemoveDevice(DeviceAddress);
                bret = true;
            }
            catch
            {
                bret = false;
            }

            return bret;
        }

        public void clearBufferRead()
        {
            int Number;
            int ID;

            // Each read waits up to 500 ms; the loop ends on a timeout, an error, a non-0x24
            // chunk, or a frame whose length byte is 1.
            do
            {
                BT_ReceiveData(500, out Number, out ID);
            }
            while (Number != 0);
        }

        /// <summary>
        /// Switches back to direct reads: stops the reader, empties the queue, then drains the
        /// stream.
        /// </summary>
        public void BT_Set_Polling()
        {
            if (bluetooth != null && bluetooth.Connected)
            {
                try
                {
                    if(_threadInterrupt != null)
                    {
                        // The reader sees the flag only after its current Read returns, so this
                        // wait can last up to its 5.5 s read timeout.
                        while(_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }
                    _threadInterrupt = null;

                    while(!RecFramesQueue.IsEmpty)
                    {
                        byte[] ret;
                        RecFramesQueue.TryDequeue(out ret);
                    }

                    // Drained after the queue so leftover frames are not seen by a later
                    // BT_ReceiveData call.
                    clearBufferRead();
                }
                catch(Exception )
                { 
                }
            }
        }

        public void BT_Set_Interrupt(UInt16 MinFrameRec)
        {
            // Zero keeps the previous value.
            if(MinFrameRec != 0)
            {
                u16MinFrameToRec = MinFrameRec;
            }

            if (bluetooth != null && bluetooth.Connected )
            {
                try
                {
                    if (_threadInterrupt != null)
                    {
                        // An earlier reader is stopped first, so at most one reader thread runs
                        // per instance.
                        while (_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }
                    _threadInterrupt = null;

                    // Set before Start so the new thread's loop condition holds on entry.
                    _enableInterrupt = true;

                    _threadInterrupt = new Thread(threadCallback) { IsBackground = true };
                    // The callback is static, so the instance is passed as the thread argument.
                    _threadInterrupt.Start(this);
                }
                catch (Exception )
                {

                }

            }
        }

        /// <summary>
        /// Stops only the reader thread; the client and stream stay open.
        /// </summary>
        public void BT_dispose()
        {
            if(bluetooth != null && bluetooth.Connected)
            {
                try
                {
                    if (_threadInterrupt != null)
                    {
                        while (_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }

                    _threadInterrupt = null;
                }
                catch (Exception )
                {

                }
            }
        }

        /// <summary>
        /// Background reader. Each non-empty read is queued as a copy of the bytes it returned.
        /// The queue holds raw chunks, not parsed frames, so the length reported by
        /// BT_ReceiveData_Interrupt is the byte count of one read.
        /// </summary>
        private static void threadCallback(Object Obj)
        {
            WinBluetoothMelvanix winBluetooth = (WinBluetoothMelvanix)Obj;

            if (winBluetooth != null)
            {
                // The reader keeps this stream even if the client field is replaced later.
                NetworkStream stream = winBluetooth.bluetooth.GetStream();
                stream.Flush();  
                // With this timeout the loop checks _enableInterrupt at least once every 5.5 s
                // while no data arrives.
                stream.ReadTimeout = 5500;

                while (winBluetooth._enableInterrupt)
                {
                    byte[] buff = new byte[64];

                    // While disconnected the loop keeps cycling without reading until the flag is
                    // cleared.
                    if ( (winBluetooth.bluetooth != null) && winBluetooth.bluetooth.Connected)
                    {
                        int nbRead = 0;
                        try
                        {
                            // A timeout throws and is swallowed below, which turns each quiet 5.5
                            // s into a flag check.
                            nbRead = stream.Read(buff, 0, 64);

                            if (nbRead != 0)
                            {
                                // Sized to the bytes actually read, so a 10-byte read queues a
                                // 10-byte chunk.
                                Byte[] chunk = new byte[nbRead];

                                Array.Copy(buff, chunk, nbRead);

                                winBluetooth.RecFramesQueue.Enqueue(chunk);

                            }
                        }
                        catch (Exception)
                        { 

                        }
                    }
                }
            }
        }
    }
}
