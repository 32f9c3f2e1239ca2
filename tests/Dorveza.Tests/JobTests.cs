using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlriRen;
using Devices;
using Xunit;
using static AlriRen.EnumUpdateInfoCMD;

namespace Dorveza.Tests
{
    /// <summary>Calls the Job as Mypage does, with the crimp tool stand-in behind it.</summary>
    public class JobTests : PluggedDevice
    {
        /// <summary>
        /// CommentBlock puts this line above and below the timestamp and again below the text.
        /// </summary>
        const string Separator = "------------------------------------------------------------------------";

        // The lists of Mypage.bt_ReadValue_Click, for HTA and other boards.
        static readonly EnumUpdateInfoCMD[] HtaReadList = { SerialNumberKey, name_component, GPS_Within_Area, UsedSapCounter, DateKey, Long };
        /// <summary>
        /// Request places these commands at indexes 0 upward, so the read test can pair
        /// info.Data[i] with the register of ReadList[i].
        /// </summary>
        static readonly EnumUpdateInfoCMD[] ReadList =
        {
            GPS_Within_Area, SerialNumberKey, name_component, Laat, UsedCounterReachSap, USEDTIMECOUNTER,
            UPDATE_FILE_CRIMP_COMT, RetMode, SelectionTypeHCB, Long, DateKey, USEDCOUNTERWAV, UsedSapCounter,
            PowerCrimpMaxKey, TextPos, CrimpTimeMax, TimeToStopCrimp, TEMP_MAXKEY, P_MinKey, P_Max_errorKey,
            T_Max_errorKey, V_MaxKey, V_MinKey, P_StopKey, T_StopKey, Str_StopKey, Str_T_StopKey, Str_MinKey,
            Str_max_errorKey, DAIGCOUNT, tmc_t7_sup
        };

        /// <summary>
        /// The values are picked so that each derived figure is distinct. Current runs 1.5, 12.25,
        /// 3, so the maximum is 12.25 and the minimum is 1.5. The lowest U is 17500 and the highest
        /// P is 214.5. A negative Temperature checks signed parsing.
        /// </summary>
        const string FirstCurve =
            "<Curve Number=\"7\" Date=\"2026-03-01 08:30:05\" GPS=\"4512.3456,N,00512.3456,E\" Return_Type=\"1\" Temperature=\"-5\" VBatt=\"18\" Error_Type=\"ERROR_NO_ERROR\" P_Max=\"900\" Time_duration=\"1200\">" +
            "<Point T=\"0\" I=\"1.5\" F=\"10\" U=\"18000\" P=\"27\"/><Point T=\"10\" I=\"12.25\" F=\"80\" U=\"17500\" P=\"214.5\"/><Point T=\"20\" I=\"3\" F=\"40\" U=\"17900\" P=\"53.7\"/>" +
            "</Curve>";

        /// <summary>
        /// The second curve has an empty GPS, a single point and a different Error_Type. The save
        /// test expects this exact text back, byte for byte.
        /// </summary>
        const string TwoCurves =
            "<CrimpFile>" + FirstCurve +
            "<Curve Number=\"8\" Date=\"2026-03-01 08:31:00\" GPS=\"\" Return_Type=\"0\" Temperature=\"21\" VBatt=\"17\" Error_Type=\"ERROR_TEMPERATURE\" P_Max=\"100\" Time_duration=\"800\">" +
            "<Point T=\"0\" I=\"2\" F=\"5\" U=\"17000\" P=\"34\"/>" +
            "</Curve>" +
            "</CrimpFile>";

        /// <summary>A Job whose USB notifier is set up as Mypage's constructor does it.</summary>
        sealed class PageJob : IDisposable
        {
            public readonly Job Job = new Job();
            public readonly TextBox UsbNotifText = new TextBox();

            public PageJob()
            {
                // The tests read the text box to see what the notifier reports, "Connected: " plus
                // the product or "Disconnected".
                Job.init_NotifierUSB(UsbNotifText);
            }

            public void Dispose()
            {
                // DisposeRessource leaves USB_Status and BT_Status false, as the last device test
                // checks.
                Job.DisposeRessource();
                UsbNotifText.Dispose();
            }
        }

        static void Plug()
        {
            CrimpTool.Plug(Job.USB_VID, Job.USB_PID, "Dual_SPP");
        }

        static UpdateInfoStruct Request(EnumUpdateInfoCMD[] commands, params string[] data)
        {
            UpdateInfoStruct info = new UpdateInfoStruct(true);
            // The count restarts at 0 and becomes the number of commands. A command with no
            // matching value gets null data, which is the form of a read request. For example,
            // Request({RetMode}, "2") gives enumCMD[0] = RetMode, Data[0] = "2" and lenght_array =
            // 1.
            info.lenght_array = 0;
            foreach (EnumUpdateInfoCMD command in commands)
            {
                info.enumCMD[info.lenght_array] = command;
                info.Data[info.lenght_array] = info.lenght_array < data.Length ? data[info.lenght_array] : null;
                info.lenght_array++;
            }
            return info;
        }

        static SerialFrame Comment(msg code, string text)
        {
            SerialFrame frame = new SerialFrame();
            frame.CMD = (UInt16)code;
            frame.AK = (UInt16)code;
            frame.DATA = text;
            return frame;
        }

        static string CommentBlock(string text)
        {
            // The timestamp makes each block's text depend on when it was built. A test that
            // compares texts must therefore build each block once and reuse it.
            return "\n\n" + Separator + "\n" + DateTime.Now + "\n" + Separator + "\n" + text + "\n" + Separator;
        }

        [Fact]
        public void Connection_ShowsTheProductWhilePlugged_WhetherPluggedBeforeOrAfterInit()
        {
            using (PageJob page = new PageJob())
            {
                // Before Plug the notifier has nothing to report, so the text already reads
                // "Disconnected".
                Assert.Equal("Disconnected", page.UsbNotifText.Text);
                Assert.False(page.Job.USB_Status);
                Plug();
                Assert.Equal("Connected: " + CrimpTool.Product, page.UsbNotifText.Text);
                Assert.True(page.Job.USB_Status);
                CrimpTool.Unplug();
                Assert.Equal("Disconnected", page.UsbNotifText.Text);
                Assert.False(page.Job.USB_Status);
            }
            // This time the tool is plugged before the Job exists, so the set-up in the
            // constructor must find a device that is already present rather than wait for an
            // arrival.
            Plug();
            using (PageJob page = new PageJob())
            {
                Assert.Equal("Connected: " + CrimpTool.Product, page.UsbNotifText.Text);
                Assert.True(page.Job.USB_Status);
            }
        }

        [Fact]
        public void ReadParameters_FillsDataAndTheIndexer_AndTellsTheBoard()
        {
            foreach (EnumUpdateInfoCMD command in ReadList)
            {
                // Each register is set to "v" followed by the command's number. The answers are
                // then all different, and a value read into the wrong index fails the check.
                CrimpTool.SetRegister((byte)command, "v" + (int)command);
            }
            // This overrides the loop's value for the serial number so that Job.Serial can be
            // checked against a known string.
            CrimpTool.SetRegister((byte)SerialNumberKey, "SN-0042");
            Plug();
            using (PageJob page = new PageJob())
            {
                UpdateInfoStruct info = Request(ReadList);
                page.Job.GetInfo(info);

                for (int i = 0; i < ReadList.Length; i++)
                {
                    Assert.Equal(CrimpTool.Register((byte)ReadList[i]), info.Data[i]);
                    Assert.Equal(info.Data[i], page.Job[ReadList[i]]);
                }
                Assert.Equal("SN-0042", page.Job.Serial);
                Assert.False(page.Job.IsHTABoard);

                // The board name is left-aligned and padded to 25 characters, as the parameter
                // test also pads its text values. Only after this register changes does IsHTABoard
                // turn true.
                CrimpTool.SetRegister((byte)name_component, string.Format("{0,-25}", JobConst.HTA_TYPE_BOARD));
                page.Job.GetInfo(Request(HtaReadList));
                Assert.True(page.Job.IsHTABoard);
                Assert.Equal("", page.Job.ErrorMessage);
            }
        }

        [Fact]
        public void UpdateParameters_StoresEachValue_AndAResetOrSynchroClearsItsRegister()
        {
            EnumUpdateInfoCMD[] commands =
            {
                name_component, SerialNumberKey, UsedSapCounter, DateKey, CrimpTimeMax, TimeToStopCrimp, PowerCrimpMaxKey,
                TEMP_MAXKEY, RetMode, SelectionTypeHCB, P_MinKey, P_Max_errorKey, T_Max_errorKey, V_MaxKey, V_MinKey,
                P_StopKey, T_StopKey, Str_StopKey, Str_T_StopKey, Str_MinKey, Str_max_errorKey, tmc_t7_sup
            };
            string[] values =
            {
                string.Format("{0,-25}", "HCB"), string.Format("{0,-25}", "SN-7"), "1500", "01/03/2026", "2,5", "1,5", "950",
                "70", "1", "0", "100", "1200", "10", "18000", "16000", "300", "250", "40", "30", "20", "600", "5"
            };
            // Both registers start non-empty, so the later check that they read "" shows the reset
            // and the synchro cleared them.
            CrimpTool.SetRegister((byte)USEDCOUNTERWAV, "12");
            CrimpTool.SetRegister((byte)SYNCHRONISATION, "old");
            Plug();
            using (PageJob page = new PageJob())
            {
                page.Job.SetInfo(Request(commands, values));
                for (int i = 0; i < commands.Length; i++)
                {
                    Assert.Equal(values[i], CrimpTool.Register((byte)commands[i]));
                    Assert.Equal(values[i], page.Job[commands[i]]);
                }

                // These are sent as two separate requests with null data. The test expects each
                // one to empty its register rather than store a value.
                page.Job.SetInfo(Request(new[] { USEDCOUNTERWAV }));
                page.Job.SetInfo(Request(new[] { SYNCHRONISATION }));
                Assert.Equal("", CrimpTool.Register((byte)USEDCOUNTERWAV));
                Assert.Equal("", CrimpTool.Register((byte)SYNCHRONISATION));
                Assert.Equal("", page.Job.ErrorMessage);
            }
        }

        [Fact]
        public void Comments_AreAppendedLoadedWholeAndDeleted()
        {
            // Each block is built once and reused, because a second CommentBlock call could carry
            // a different timestamp and the concatenations below would no longer match.
            string first = CommentBlock("first note"), second = CommentBlock("second note, longer than a frame");
            Plug();
            using (PageJob page = new PageJob())
            {
                // Saving appends: after two SAV writes and one client write, the loads return
                // first+second and first.
                page.Job.setCommentMaint(Comment(msg.dataCommentSAV, first));
                page.Job.setCommentMaint(Comment(msg.dataCommentSAV, second));
                page.Job.setCommentMaint(Comment(msg.dataCommentClient, first));
                page.Job.LoadComment(Comment(msg.getCommentSAV, ""));
                page.Job.LoadComment(Comment(msg.getCommentClient, ""));
                Assert.Equal(first + second, page.Job.CommentSAV);
                Assert.Equal(first, page.Job.CommentCustomer);
                Assert.Equal(100, page.Job.Progress);

                // A delete frame carries only its command. Afterwards the SAV comment reads empty
                // while the client comment stays as it was.
                SerialFrame delete = new SerialFrame(true);
                delete.CMD = (UInt16)msg.delCommentSAV;
                page.Job.setCommentMaint(delete);
                page.Job.LoadComment(Comment(msg.getCommentSAV, ""));
                Assert.Equal("", page.Job.CommentSAV);
                page.Job.LoadComment(Comment(msg.getCommentClient, ""));
                Assert.Equal(first, page.Job.CommentCustomer);
            }
        }

        [Fact]
        public void CrimpFiles_AreListedOnConnection_DownloadedAndSaved()
        {
            CrimpTool.AddFile("crimp_01.xml", new DateTime(2026, 1, 5, 10, 0, 0), "<CrimpFile>" + FirstCurve + "</CrimpFile>");
            CrimpTool.AddFile("crimp_02.xml", new DateTime(2026, 3, 1, 8, 31, 0), TwoCurves);
            string path = Path.GetTempFileName();
            Plug();
            using (PageJob page = new PageJob())
            {
                // Files are listed in the order they were added, and IndexFile counts from 0.
                // DateFile is formatted as "yyyy-MM-dd HH:mm:ss", so the DateTime given to AddFile
                // for crimp_02.xml reads "2026-03-01 08:31:00".
                Assert.Equal(new[] { "crimp_01.xml", "crimp_02.xml" }, page.Job.FileList.Select(f => f.NameFile));
                Assert.Equal("2026-03-01 08:31:00", page.Job.FileList[1].DateFile);
                Assert.Equal(1, page.Job.FileList[1].IndexFile);

                page.Job.getCrimpFileNew("crimp_01.xml");
                Curve curve = Assert.Single(page.Job.CurveList);
                Assert.Equal(7u, curve.Number);
                Assert.Equal(new DateTime(2026, 3, 1, 8, 30, 5), curve.Date);
                Assert.Equal((short)-5, curve.Temperature);
                Assert.Equal(3, curve.Nb_Point);
                // Powers takes its X values from T and Torque takes its Y values from F, as the
                // three points of FirstCurve show.
                Assert.Equal(new[] { 0.0, 10, 20 }, curve.Powers.Select(p => p.X));
                Assert.Equal(new[] { 10.0, 80, 40 }, curve.Torque.Select(p => p.Y));
                Assert.Equal(12.25, curve.Max_Intensity);
                Assert.Equal(1.5, curve.Min_Intensity);
                Assert.Equal(17500, curve.Min_Tension);
                Assert.Equal(214.5, curve.Max_Powers);

                // The saved text equals the content of crimp_02.xml. Afterwards CurveList holds
                // its curves 7 and 8, which replace the single curve loaded just before.
                page.Job.SaveFileNewCrimp(path);
                Assert.Equal(TwoCurves, File.ReadAllText(path));
                Assert.Equal(new uint[] { 7, 8 }, page.Job.CurveList.Select(c => c.Number));
                Assert.Equal("ERROR_TEMPERATURE", page.Job.CurveList[1].Error_Type);
                Assert.Equal("", page.Job.ErrorMessage);
            }
            File.Delete(path);
        }

        [Fact]
        public void OpenCrimpFile_LoadsItsCurves_AndACancelledOrBadFileOnlySetsErrorMessage()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, TwoCurves);
            Job job = new Job();
            // No device is involved: the curves come straight from the file, and IsFileReading is
            // false again once loading ends.
            job.UpdateDataFromXML(path);
            Assert.Equal(2, job.CurveList.Count);
            Assert.Equal(1, job.CurveList[1].Nb_Point);
            Assert.False(job.IsFileReading);

            // An empty path stands for a cancelled open. It must only set ErrorMessage and must
            // not throw.
            job.UpdateDataFromXML("");
            Assert.NotEqual("", job.ErrorMessage);
            // The message is cleared so that the next check sees only what the bad file causes.
            job.ErrorMessage = "";
            // A Temperature that cannot be parsed as a number must set ErrorMessage and leave
            // IsFileReading false.
            File.WriteAllText(path, TwoCurves.Replace("Temperature=\"21\"", "Temperature=\"warm\""));
            job.UpdateDataFromXML(path);
            Assert.NotEqual("", job.ErrorMessage);
            Assert.False(job.IsFileReading);
            File.Delete(path);
        }

        [Fact]
        public void ParameterFile_SavedThenLoadedIntoANewJob_GivesTheSameValues()
        {
            string path = Path.GetTempFileName();
            Job saved = new Job();
            // A padded value, an empty value and DateKey, which is never set, must all come back
            // equal after the round trip.
            saved[SerialNumberKey] = string.Format("{0,-25}", "SN-7");
            saved[RetMode] = "1";
            saved[P_MinKey] = "";
            saved.SaveFileXLM_Parametre(path);

            Job loaded = new Job();
            loaded.LoadFileXLM_Parametre(path);
            foreach (EnumUpdateInfoCMD command in new[] { SerialNumberKey, RetMode, P_MinKey, DateKey })
            {
                Assert.Equal(saved[command], loaded[command]);
            }
            Assert.Equal("", loaded.ErrorMessage);
            File.Delete(path);
        }

        [Fact]
        public void Firmware_WritesEveryCheckedRecord_AndABadChecksumSendsNothing()
        {
            // These are Intel HEX records. The first one gives an upper address of 0x0800, which
            // BootAddress shows as 0x08000000. In the third record the bytes 04 00 10 00 01 02 03
            // 04 sum to 0x1E, and E2 is its two's complement.
            string[] records = { ":020000040800F2", ":10000000000102030405060708090A0B0C0D0E0F78", ":0400100001020304E2", ":00000001FF" };
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, records);
            // The register starts with a known value so that an untouched register after the bad
            // file proves nothing was written.
            CrimpTool.SetRegister((byte)msg.Firmware, "old firmware");
            Plug();
            using (PageJob page = new PageJob())
            {
                page.Job.setFileHex(path);
                Assert.Equal(BootState.End, page.Job.BootStatus);
                Assert.Equal(100, page.Job.Progress);
                // The tool's register holds the records joined without line breaks, so every
                // record was sent, in order.
                Assert.Equal(string.Concat(records), CrimpTool.Register((byte)msg.Firmware));
                Assert.Equal(0x08000000u, page.Job.BootAddress);

                CrimpTool.SetRegister((byte)msg.Firmware, "old firmware");
                // With E3 the third record's checksum no longer matches. ErrorMessage names that
                // record, and the register keeps the old value.
                records[2] = ":0400100001020304E3";
                File.WriteAllLines(path, records);
                page.Job.setFileHex(path);
                Assert.Equal(BootState.Error, page.Job.BootStatus);
                Assert.Contains("3", page.Job.ErrorMessage);
                Assert.Equal("old firmware", CrimpTool.Register((byte)msg.Firmware));
            }
            File.Delete(path);
        }

        [Fact]
        public void Bluetooth_SearchConnectAndReadOverIt_AndALostLinkEndsTheOperation()
        {
            CrimpTool.SetRegister((byte)SerialNumberKey, "SN-BT");
            CrimpTool.AddFile("crimp_01.xml", DateTime.Now, TwoCurves);
            Plug();
            Job job = new Job();
            // The test polls with WaitFor rather than asserting right after the calls, because the
            // search and the connection are checked only once their results appear.
            job.BT_SearchDevice();
            WaitFor(() => job.BT_DeviceList.Contains("Dual_SPP"));
            job.BT_ConnectDevice("Dual_SPP");
            WaitFor(() => job.BT_Status);
            // This Job never set up its USB notifier, so USB_Status stays false. The file list and
            // the read below must therefore have come over Bluetooth.
            Assert.False(job.USB_Status);
            Assert.Equal("crimp_01.xml", Assert.Single(job.FileList).NameFile);

            UpdateInfoStruct info = Request(new[] { SerialNumberKey });
            job.GetInfo(info);
            Assert.Equal("SN-BT", info.Data[0]);

            // Unplugging cuts the Bluetooth link, and the next request ends with ErrorMessage set
            // instead of an exception.
            CrimpTool.Unplug();
            job.GetInfo(Request(new[] { SerialNumberKey }));
            Assert.Equal("No reply from the device.", job.ErrorMessage);
            // There is no PageJob here, so the transports are released by hand.
            job.DisposeRessource();
        }

        [Fact]
        public void WithNoDevice_OperationsSetErrorMessage_AndDisposeReleasesBothTransports()
        {
            CrimpTool.SetRegister((byte)RetMode, "1");
            Plug();
            using (PageJob page = new PageJob())
            {
                Job job = page.Job;
                job.BT_SearchDevice();
                // Both transports are open at once: USB through the notifier and one Bluetooth
                // link counted by the tool.
                WaitFor(() => job.BT_DeviceList.Count == 1);
                job.BT_ConnectDevice("Dual_SPP");
                WaitFor(() => job.BT_Status);
                Assert.True(job.USB_Status);
                Assert.Equal(1, CrimpTool.BluetoothLinks);

                job.DisposeRessource();
                Assert.False(job.USB_Status);
                Assert.False(job.BT_Status);
                // The tool's count of links is polled, because the closing of the Bluetooth link
                // is seen on its side only some time after DisposeRessource returns.
                WaitFor(() => CrimpTool.BluetoothLinks == 0);

                // After disposal a write must fail with ErrorMessage set and leave the register at
                // "1".
                job.SetInfo(Request(new[] { RetMode }, "2"));
                Assert.Equal("No device connected.", job.ErrorMessage);
                Assert.Equal("1", CrimpTool.Register((byte)RetMode));
                job.ErrorMessage = "";
                job.getCrimpFileNew("crimp_01.xml");
                Assert.Equal("No device connected.", job.ErrorMessage);
            }
        }

        [Fact]
        public void ListNotices_ReplayedByAListener_KeepItInStepWithTheList()
        {
            // The mirror replays each notice. The list starts as 0 to 5, so RemoveRange(2, 3)
            // removes 2, 3 and 4 and must leave 0, 1, 5 in the mirror.
            AsyncObservableCollection<int> list = new AsyncObservableCollection<int>(Enumerable.Range(0, 6));
            List<int> mirror = list.ToList();
            bool inStep = true;
            list.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    mirror.InsertRange(e.NewStartingIndex, e.NewItems.Cast<int>());
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    mirror.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                }
                else if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    mirror = list.ToList();
                }
                // Counts are compared on every notice. A notice for several changes would put the
                // two lists out of step and leave inStep false.
                inStep &= mirror.Count == list.Count;
            };

            list.RemoveRange(2, 3);
            Assert.Equal(new[] { 0, 1, 5 }, mirror);

            // As a transport thread would add to a list that the page's thread shows.
            Thread adder = new Thread(() =>
            {
                for (int i = 0; i < 20; i++)
                {
                    list.Add(i);
                }
            });
            adder.Start();
            // The wait lasts until the adding thread has ended and the mirror has caught up, since
            // the notices may arrive after each Add returns.
            WaitFor(() => !adder.IsAlive && mirror.Count == list.Count);
            Assert.True(inStep);
            // The final check compares whole contents, 0, 1, 5 and then 0 to 19, and not only the
            // counts.
            Assert.Equal(list, mirror);
        }
    }
}
