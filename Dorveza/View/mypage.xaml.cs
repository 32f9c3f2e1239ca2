/*
 * Lets a user read, set and reset a connected board's parameters, exchange maintenance and
 * customer comments, load crimp curves, filter, plot and export them to PDF, and hand a HEX file
 * to the Job for the boot load. Device actions take the shared Job resource "Metier" and give it
 * an UpdateInfoStruct, whose commands pair by index with Data strings counted by lenght_array, or
 * a SerialFrame. Filter state sits in fields set by the combo boxes and by Apply or Discard, and
 * CollectionViewSource_Filter reads it on each view refresh. A one-second timer, started on load,
 * mirrors the Job's progress into controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AlriRen;
using System.Globalization;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Linq;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Key = System.Windows.Input.Key;

namespace Dorveza.View
{
    /// <summary>
    /// Logique d'interaction pour mypage.xaml
    /// </summary>
    public partial class Mypage : System.Windows.Controls.Page
    {

        #region variable

        private String BTDeviceName = "";
        private String BTDeviceAddress = "";
        string[] peersDeviceName;
        string[] peersDeviceAddr; 
        bool BT_GetConnection_OK;

        /// <summary>
        /// Master switch for filtering: while false, CollectionViewSource_Filter accepts every
        /// curve whatever the other flags hold; Apply sets it and Discard clears it.
        /// </summary>
        private bool isFilterUsed;
        public LoadLanguage ref_langue;

        private System.Timers.Timer TimerDetectPort;
        private bool isPortSelect;
        private bool isSynchroSelect;

        #region cookies Auth
        public bool isVersionSAV;
        public bool isPageSAV_Selected;
        public bool isPageCustomer_Selected;
        #endregion

        #region variable Filter

        // Variable for filter ?
        private bool FilterFlag_ByDate;
        /// <summary>
        /// FilterApply_Click turns the date criterion on only when both of these are true, so a
        /// single bound alone never filters anything.
        /// </summary>
        private bool isDateStart;
        private bool isDateEnd;

        /// <summary>
        /// Set by any selection in the error combo box and never cleared by Discard; Discard only
        /// turns isFilterUsed off, so the error criterion comes back with the next Apply.
        /// </summary>
        private bool FilterFlag_ByError;
        private int Index_SelectedError;
        private EnumErrorType ErrorType;

        private bool FilterFlag_ByPosition;

        /// <summary>
        /// Set when a value field is chosen and cleared by FiltreByValue whenever the typed number
        /// fails to parse; it then stays off until the value combo box changes again.
        /// </summary>
        private bool FilterFlag_ByValue;
        /// <summary>
        /// Selects the Curve field tested in FiltreByValue: 0 temperature, 1 return type, 2 battery
        /// voltage, 3 point count, 4 maximum and 5 minimum intensity; any other index rejects every
        /// curve while the value criterion is on.
        /// </summary>
        private int Index_SelectedValue;
        /// <summary>
        /// Chooses the comparison in CompareValue: 0 equal, 1 at least, 2 greater, 3 at most, 4
        /// less; it stays 0, equality, until the operation combo box changes.
        /// </summary>
        private int Index_SelectedOperation;

        #endregion variable Filter

        private static int i;

        #region Double TableWraper
        // Data X and Y for graphe
        private double[] double_X_I = new double[1000];
        /// <summary>
        /// These buffers start at 1000 entries, but updateDataGraph resizes each X and Y pair to
        /// the length of its series before filling it, so after a curve is drawn each pair matches
        /// that curve's series length.
        /// </summary>
        private double[] double_Y_I = new double[1000];

        private double[] double_X_F = new double[1000];
        private double[] double_Y_F = new double[1000];

        private double[] double_X_T = new double[1000];
        private double[] double_Y_T = new double[1000];

        private double[] double_X_P = new double[1000];
        private double[] double_Y_P = new double[1000];

        private double[] double_X_Pbar = new double[1000];
        private double[] double_Y_Pbar = new double[1000];

        #endregion Double TableWraper


        /// <summary>
        /// Frames the timestamp and the text of each non-HTA comment, for SAV and customer comments
        /// alike.
        /// </summary>
        private string SeparatorComment = "------------------------------------------------------------------------";

        private string customerPath = ""; // Last folder used for PDF generation
        #endregion variable

        #region public and serialise variable

        public string nameport = "";
        public string fileXlm = "";
        /// <summary>
        /// Last curve XML path picked in bt_udateFromFile_Click.
        /// </summary>
        public string fileXlmOpen = "";
        /// <summary>
        /// HEX path chosen in bt_GetFileHEX_Click; bt_LoadBoot_Click treats an empty value as no
        /// file chosen.
        /// </summary>
        public string fileHEXOpen = "";

        /// <summary>
        /// The handlers build a local UpdateInfoStruct of the same name, which hides this field, so
        /// the commands they send are never stored here.
        /// </summary>
        public UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);

        private string str_goWaitDelay = "";   // Pop up message while waiting the document.
        public List<SetCheckInfoStruct> listSettterCmd = new List<SetCheckInfoStruct>();

        /// <summary>
        /// Bounds of the date filter, compared by calendar day only; both bounds are inclusive.
        /// </summary>
        DateTime date_Start = new DateTime();
        DateTime date_End = new DateTime();

        #endregion public and serialise variable
        #region Timer function
       
        /// <summary>
        /// Text a curve's Error_Type must equal exactly, case included, to pass the error
        /// criterion; replaced by the chosen item's text in comboBox_ByError_SelectionChanged.
        /// </summary>
        String error_string = "NO_ERROR";

        string ByPosition_Condition = "4512.3456,N,00512.3456,E";
        #endregion timer function

        // Constructor
        /// <summary>
        /// Mypage Constructor
        /// </summary>
        public Mypage()
        {
            // InitializeComponent must run first, since the named controls collapsed below exist
            // only after it.
            this.InitializeComponent();
            // The parameter update button and the SAV and HTA comment editing controls all start
            // collapsed.
            bt_Param_Update.Visibility = Visibility.Collapsed;
            txt_AddCommentSAV.Visibility = Visibility.Collapsed;      
            bt_SaveComentSAV.Visibility = Visibility.Collapsed;
            bt_deleteCommentSAV.Visibility = Visibility.Collapsed;

            cb_ComentSAVHTA.Visibility = Visibility.Collapsed;
            txt_ComentSAVHTA.Visibility = Visibility.Collapsed;
            Id.Visibility = Visibility.Collapsed;
            Failure.Visibility = Visibility.Collapsed;
            bt_SaveComentSAVHTA.Visibility = Visibility.Collapsed;

            // Both resources are looked up by key in the page's resource scope; FindResource
            // throws when a key is absent, so the null check below only covers a key that exists
            // but holds null.
            ref_langue = (LoadLanguage)FindResource("Langue");
            Job job = (Job)FindResource("Metier");
            if (job!=null)
            {
                job.init_NotifierUSB(this.usbNotifTxt);
            }
            // Clears any error message left in the Job before the page is used.
            initError();
            isFilterUsed = false;
            isVersionSAV = true;
        }

        private void analyse1_Loaded(object sender, RoutedEventArgs e)
        {
            // create the timer and call the function ProcessTimer every second; a page loaded
            // again replaces the timer of its previous load
            if (TimerDetectPort != null)
            {
                TimerDetectPort.Dispose();
            }
            TimerDetectPort = new System.Timers.Timer(1000);
            TimerDetectPort.Elapsed += new System.Timers.ElapsedEventHandler(ProcessTimer);
            // Setting Enabled starts the timer, and AutoReset defaults to true, so ProcessTimer
            // keeps firing every 1000 ms until the timer is disposed.
            TimerDetectPort.Enabled = true;
        }

        /// <summary>
        /// Timer tick, called every second.
        /// </summary>
        void ProcessTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            // The timer runs on a pool thread, so the Job's state is copied on the page's thread
            // into what bindings cannot reach: the WinForms box, the progress bars and the boot labels.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Each tick reads the Job afresh from the resources and writes the same Progress
                // value into five progress bars and the percentage label.
                Job job = (Job)FindResource("Metier");
                // Bluetooth state is shown as the language resource's connected or not connected
                // text.
                BTNotifTxt.Text = job.BT_Status ? ref_langue.Connection_OK : ref_langue.Connection_NOK;
                Pbar_getInfo.Value = job.Progress;
                Pbar_SaveComentSAV.Value = job.Progress;
                Pbar_SaveComentCustomer.Value = job.Progress;
                Pbar_SaveComentSAVHTA.Value = job.Progress;
                Pbar_Boot.Value = job.Progress;
                // Progress gets a space and a percent sign, so 42 is shown as "42 %".
                PourcentageRcvFileXml.Content = job.Progress + " %";
                // BootAddress is printed as eight upper-case hex digits with leading zeros, so
                // 107248 becomes 0x0001A2F0.
                lbl_Adress.Content = "0x" + job.BootAddress.ToString("X8");
                lbl_statHex.Content = job.BootStatus.ToString();
            }));
        }

        /// <summary>
        /// FilterBy Changed
        /// </summary>
        private void CompleteFilter_Changed(object sender, RoutedEventArgs e)
        {
            // Refreshing the default view runs the filter again on every curve, so a changed
            // criterion shows at once.
            CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource).Refresh();
        }

        /// <summary>
        /// Logic For filter
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Each result flag starts true, so a criterion that is switched off never rejects a
            // curve; a curve is kept only when every active criterion passes.
            var curve = (Curve)e.Item;
            bool is_Okay_D = true;
            bool is_Okay_E = true;
            bool is_Okay_P = true;

            if (isFilterUsed)
            {
                if (FilterFlag_ByError)
                {
                    if (curve.Error_Type == error_string)
                    {
                        is_Okay_E = true;
                    }
                    else
                    {
                        is_Okay_E = false;
                    }
                }
                if (FilterFlag_ByDate)
                {
                    // Both bounds compare calendar days only, so the whole end day is kept.
                    if ((curve.Date.Date >= date_Start.Date) && curve.Date.Date <= date_End.Date)
                    {
                        is_Okay_D = true;
                    }
                    else
                    {
                        is_Okay_D = false;
                    }
                }
                // A value that does not parse makes FiltreByValue accept the curve and switch the
                // value criterion off for later curves too.
                if (FilterFlag_ByValue)
                {
                    is_Okay_P = FiltreByValue(curve);
                }
                
                if (is_Okay_D && is_Okay_E && is_Okay_P)
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }

        private void FilterApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply arms the master switch and, when both date bounds are set, the date criterion;
            // the error and value criteria keep whatever state their combo boxes left.
            isFilterUsed = true;
            if (isDateStart && isDateEnd)
            {
                FilterFlag_ByDate = true;
            }
            CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource).Refresh();
        }

        private void FilterDiscard_Click(object sender, RoutedEventArgs e)
        {
            // Discard shows every curve again but leaves the error and value flags as they are, so
            // a later Apply restores them.
            isFilterUsed = false;
            FilterFlag_ByDate = false;
            CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource).Refresh();
        }

        private void comboBox_value_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing any value field turns the value criterion on even before a number is typed;
            // the grid is not refreshed here, so the change shows on the next Apply or refresh.
            initError();
            FilterFlag_ByValue = true;
            this.Index_SelectedValue = this.comboBox_value.SelectedIndex;
        }

        private void comboBox_operation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initError();
            // Changing the comparison does not switch the value criterion on by itself.
            this.Index_SelectedOperation = this.comboBox_operation.SelectedIndex;
        }

        private void comboBox_ByError_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initError();
            FilterFlag_ByError = true;
            this.Index_SelectedError = this.comboBox_ByError.SelectedIndex;
            // The chosen item's text becomes the error string, so the combo box items have to be
            // written exactly like the curves' Error_Type values to match any curve.
            error_string= this.comboBox_ByError.Items[Index_SelectedError].ToString();
        }

        private bool FiltreByValue(Curve t)
        {
            initError();
            // The same text must parse as int, ushort, short and uint, so only whole numbers from
            // 0 to 32767 keep the criterion on; -5 fails the ushort parse and 40000 the short
            // parse, and either one switches the value criterion off and accepts the curve.
            int value_int;
            try
            {
                value_int = int.Parse(txt_value.Text);
            }
            catch (Exception)
            {
                FilterFlag_ByValue = false;
                return true;
            }

            ushort value_ushort;
            try
            {
                value_ushort = ushort.Parse(txt_value.Text);
            }
            catch (Exception)
            {
                FilterFlag_ByValue = false;
                return true;
            }

            short value_short;
            try
            {
                value_short = short.Parse(txt_value.Text);
            }
            catch (Exception)
            {
                FilterFlag_ByValue = false;
                return true;
            }

            uint value_uint;
            try
            {
                value_uint = uint.Parse(txt_value.Text);
            }
            catch (Exception)
            {
                FilterFlag_ByValue = false;
                return true;
            }
            // Narrower field types are widened to int when passed to CompareValue; the two
            // intensities are cast to int first, so any fractional part is dropped, and 12.9
            // compares as 12.
            switch (Index_SelectedValue)
            {
                case 0:
                    if (CompareValue(t.Temperature, value_short, Index_SelectedOperation)) { return true; }
                    else { return false; }
                case 1:
                    if (CompareValue(t.Return_Type, value_ushort, Index_SelectedOperation)) { return true; }
                    else { return false; }
                case 2:
                    if (CompareValue(t.VBatt, value_ushort, Index_SelectedOperation)) { return true; }
                    else { return false; }
                case 3:
                    if (CompareValue(t.Nb_Point, value_ushort, Index_SelectedOperation)) { return true; }
                    else { return false; }
                case 4:
                    if (CompareValue((int)t.Max_Intensity, value_int, Index_SelectedOperation)) { return true; }
                    else { return false; }
                case 5:
                    if (CompareValue((int)t.Min_Intensity, value_int, Index_SelectedOperation)) { return true; }
                    else { return false; }
                // An unknown field index rejects the curve.
                default:
                    return false;
            }
        }

        private bool CompareValue(int value1, int value2, int indexOperation)
        {
            bool flag_AreValueMatch = false;
            // value1 is the curve's field and value2 the typed threshold; with 40 and 35, indices
            // 1 and 2 give true and 0, 3 and 4 false, and any index outside 0 to 4 leaves the
            // result false.
            switch (indexOperation)
            {
                case 0:
                    if (value1 == value2) { flag_AreValueMatch = true; }
                    else { flag_AreValueMatch = false; }
                    break;
                case 1:
                    if (value1 >= value2) { flag_AreValueMatch = true; }
                    else { flag_AreValueMatch = false; }
                    break;
                case 2:
                    if (value1 > value2) { flag_AreValueMatch = true; }
                    else { flag_AreValueMatch = false; }
                    break;
                case 3:
                    if (value1 <= value2) { flag_AreValueMatch = true; }
                    else { flag_AreValueMatch = false; }
                    break;
                case 4:
                    if (value1 < value2) { flag_AreValueMatch = true; }
                    else { flag_AreValueMatch = false; }
                    break;
            }
            return flag_AreValueMatch;
        }

        private void bt_Synchro_Click(object sender, RoutedEventArgs e)
        {
            initError();
            Job job = (Job)FindResource("Metier");
            // This local hides the public field of the same name; the single SYNCHRONISATION
            // command is counted by setting lenght_array to 1 by hand.
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            try
            {
                CMDinfoSet.enumCMD[0] = EnumUpdateInfoCMD.SYNCHRONISATION;
                CMDinfoSet.lenght_array = 1;
                job.SetInfo(CMDinfoSet);
            }
            catch (Exception ex)
            {
                // Any exception from building or sending the command is only shown in a WinForms
                // message box.
                System.Windows.Forms.MessageBox.Show("error : " + ex.Message);
            }
        }

        private void bt_Reload_Data_Click(object sender, RoutedEventArgs e)
        {
            // Reloading is the same request as reading all parameters again.
            bt_ReadValue_Click(sender, e);
        }

        /// <summary>
        /// Action : download the file (xml) recorded on the machine. Open a valid path (standard file explorer).
        /// Create (or update) a file. 
        /// </summary>
        private void bt_UpdateFromBoard_Click(object sender, RoutedEventArgs e)
        {
            Job job = (Job)FindResource("Metier");
            initError();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml file|*.xml";
            saveFileDialog.Title = "Save Result Communication frame on xml format file";
            // Nothing is asked of the Job when the dialog is cancelled.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                job.SaveFileNewCrimp(saveFileDialog.FileName);
            }
        }
        /// <summary>
        /// Apply filter if needed.
        /// </summary>
        private void bt_udateFromFile_Click(object sender, RoutedEventArgs e)
        {
            Job job = (Job)FindResource("Metier");
            initError();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "xml file|*.xml";
            openFileDialog.Title = "Save Result Communication frame on xml format file";
            // Cancel keeps the curves shown.
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // The path is kept even when a read is already running; in that case nothing is
            // cleared or loaded, and the refresh below only reapplies the filter to the curves
            // already shown.
            fileXlmOpen = openFileDialog.FileName;

            // Check if the frame is not currently processed.
            if (!job.IsFileReading)
            {
                // Clear all curve (avoid to cumulate the same curve.
                job.CurveList.Clear();
                job.UpdateDataFromXML(fileXlmOpen);
            }

            // Apply filter if needed
            CollectionViewSource.GetDefaultView(dataGrid1.ItemsSource).Refresh();
        }

        /// <summary>
        /// Save curve inside the plotter into pdf format
        /// </summary>
        private void bt_SaveCurveToPdf_Click(object sender, RoutedEventArgs e)
        {

            // The dialog opens on the folder chosen last time; customerPath starts empty, so the
            // first time the dialog uses its own default.
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.SelectedPath = customerPath; // addd selected path during last operation on customer space.
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                customerPath = folderDialog.SelectedPath; // addd selected path during last operation on customer space.
                // The document is created before the try so the finally block can close it after a
                // success or any caught exception.
                iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
                try
                {
                    // Without a selected curve no file is written at all.
                    if (dataGrid1.SelectedItem != null)
                    {
                        Curve c = dataGrid1.SelectedItem as Curve;

                        // Hidden data
                        string date = System.DateTime.Now.ToString(new CultureInfo("de-DE")).Replace(':', '-').Replace(' ', '_');
                        // And Folder file
                        string clipFile = customerPath + @"\" + date;
                        // Both files share that stamp in the chosen folder; the PNG is only a step
                        // on the way to the PDF.
                        string OutputFile_pdf = clipFile + @"_Curve.pdf";
                        string OutputFile_png = clipFile + @"_Chart.png";


                        // create a new document from iTextSharp
                        PdfWriter.GetInstance(doc, new FileStream(OutputFile_pdf, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None));
                        doc.Open(); // Open cahnge state
                        #region Module create Header

                        // make a table with 2 cell (for information)
                        PdfPTable table_info = new PdfPTable(2);
                        // Twelve cells in a two-column table make six full rows; the empty cell
                        // after the error type moves VBatt and Imax together onto the next row.
                        table_info.AddCell("Date : " + c.Date.ToString());
                        table_info.AddCell("GPS : " + c.GPS);
                        table_info.AddCell("Duration(ms) : " + c.Time_duration.ToString());
                        table_info.AddCell("Return type : " + c.Return_Type.ToString());
                        table_info.AddCell("Number of point : " + c.Nb_Point.ToString());
                        table_info.AddCell("Temp(°C) : " + c.Temperature.ToString());
                        table_info.AddCell("Error type : " + c.Error_Type);
                        table_info.AddCell("");
                        table_info.AddCell("VBatt(V) : " + c.VBatt.ToString());
                        table_info.AddCell("Imax(A) : " + c.Max_Intensity.ToString());
                        table_info.AddCell("Power max(W) : " + c.P_Max.ToString());
                        table_info.AddCell("Torque max(W) : " + c.Max_Torque.ToString());

                        // add the table to paragraphe.
                        // This one is not needed but it can be usefull if we need add some information.
                        Paragraph p = new Paragraph("Graph display", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 28, iTextSharp.text.Font.BOLD));
                        Paragraph p2 = new Paragraph(System.DateTime.Now.ToLongDateString(), new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 14));
                        // The serial number is read from the Job at export time, not from the
                        // curve.
                        Paragraph p3 = new Paragraph("(SN: " + ((Job)FindResource("Metier")).Serial + ")", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 10));
                        Paragraph p1 = new Paragraph();
                        p.IndentationLeft = 150;
                        doc.Add(p);
                        p2.IndentationLeft = 155;
                        doc.Add(p2);
                        p3.IndentationLeft = 180;
                        doc.Add(p3);
                        // Seven blank lines before the table and five after it space the header
                        // block out; the table sits inside paragraph p1, which is added to the
                        // document as a whole.
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(table_info);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        p1.Add(Chunk.Newline);
                        doc.Add(p1);
                        #endregion Module create Header

                        #region Module create temporary file for the graph
                        // Create render target (class inherit from image source)
                        RenderTargetBitmap render = new RenderTargetBitmap((int)plotter.Width + 6, (int)plotter.Height + 10, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                        // The bitmap size comes from the plotter's Width and Height plus 6 and 10
                        // pixels; at 96 dpi one device-independent unit is one pixel, so a 600 by
                        // 400 plotter gives a 606 by 410 image.
                        render.Render(plotter); // rnder the plotter

                        // The using block closes the PNG file before iTextSharp reads it back
                        // below.
                        using (FileStream pngFile = new FileStream(OutputFile_png, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                        {
                            PngBitmapEncoder encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(render));
                            encoder.Save(pngFile);
                        }
                        #endregion Module create temporary file for the graph

                        #region Module create PDF
                        // And copy temporary file into pdf file.
                        {
                            iTextSharp.text.Image chart = iTextSharp.text.Image.GetInstance(OutputFile_png);
                            chart.ScalePercent(65f);
                            // Border 15 combines the four side flags of iTextSharp's Rectangle, 1,
                            // 2, 4 and 8, so the frame is drawn on all four sides.
                            chart.Border = 15;
                            chart.BorderColor = iTextSharp.text.BaseColor.Black;
                            chart.BorderWidth = 2.0f;
                            doc.Add(chart);
                            // Deleting the PNG after doc.Add leaves only the PDF in the folder.
                            File.Delete(OutputFile_png);
                        }
                        #endregion Module create PDF
                    }
                }
                catch (iTextSharp.text.DocumentException de)
                {
                    ((Job)FindResource("Metier")).ErrorMessage = de.ToString();
                }
                catch (IOException ioe)
                {
                    ((Job)FindResource("Metier")).ErrorMessage = ioe.ToString();
                }
                catch (Exception gene)
                {
                    ((Job)FindResource("Metier")).ErrorMessage = gene.ToString();
                }
                finally
                {
                    // Close runs after success and after any caught error alike, so a partly built
                    // document is still closed.
                    doc.Close();
                }
            }
        }

        //SAV Comment tool
        private void bt_SaveCommentSAV_Click(object sender, RoutedEventArgs e)
        {
            Job job = (Job)this.FindResource("Metier");
            ASCIIEncoding ascii = new ASCIIEncoding();
            initError();
            SerialFrame serialframe;

            serialframe = new SerialFrame();

            // The bar is reset and shown here; ProcessTimer then moves it with the Job's Progress.
            Pbar_SaveComentSAV.Value = 0;
            Pbar_SaveComentSAV.Visibility = Visibility.Visible;
            // HTA boards take a fixed-layout record; other boards take free text framed by
            // separator lines.
            if (job.IsHTABoard)
            {
                // CMD and AK both carry the same message code.
                serialframe.CMD =(UInt16)msg.dataCommentSAV;
                serialframe.AK = (UInt16)msg.dataCommentSAV;
                // _table declaration
                Byte[] bytes = new byte[4];
                // Date has 3 char
                bytes[0] = (byte)System.DateTime.Now.Day;
                bytes[1] = (byte)System.DateTime.Now.Month;
                // The year is stored as its offset from 2000 so that it fits in one byte.
                bytes[2] = (byte)(System.DateTime.Now.Year-2000);
                // Error index
                bytes[3] = Convert.ToByte(cb_ComentSAVHTA.SelectionBoxItem);
                // The three date bytes become three characters; day, month and year offset are all
                // below 128, so ASCII decoding keeps each value as it is.
                serialframe.DATA = ascii.GetString(bytes, 0, 3);
                // The error index comes from the combo box and has to be a number from 0 to 255,
                // or Convert.ToByte throws.
                char ci = Convert.ToChar(bytes[3]);
                // The text is right-aligned to at least five characters, so "ab" becomes three
                // spaces then "ab"; longer text is kept whole, and the error index character
                // closes the record after the three date characters.
                serialframe.DATA += txt_ComentSAVHTA.Text.PadLeft(5, ' ') + ci;
            }
            else
            {
                serialframe.CMD = (UInt16)msg.dataCommentSAV;
                serialframe.AK = (UInt16)msg.dataCommentSAV;
                // Two blank lines, a separator, the local time, a separator, the typed text and a
                // closing separator, each on its own line, so each comment stands as its own
                // block.
                serialframe.DATA = "\n\n" + SeparatorComment
                                             + "\n" + System.DateTime.Now.ToString()
                                             + "\n" + SeparatorComment
                                             + "\n" + txt_AddCommentSAV.Text
                                             + "\n" + SeparatorComment;
            }

            // Saves and deletes both go through setCommentMaint; only the CMD code tells them
            // apart.
            job.setCommentMaint(serialframe);
        }
        private void bt_LoadCommentSAV_Click(object sender, RoutedEventArgs e)
        {
            SerialFrame serialframe;
            serialframe = new SerialFrame();
            Job job = (Job)this.FindResource("Metier");
            // The shown comment is cleared before the request is made.
            txt_ComentSAV.Text = "";
            if (job.IsHTABoard)
            {
                UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
                // HTA boards are asked through GetInfo with REGISTRE twice, so lenght_array ends
                // at 2; other boards get a getCommentSAV frame with an empty body through
                // LoadComment.
                CMDinfoSet.lenght_array = 0;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.REGISTRE;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.REGISTRE;
                CMDinfoSet.isGetter = true;
                job.GetInfo(CMDinfoSet);
            }
            else
            {
                // Only the non-HTA path resets and shows the progress bar.
                Pbar_SaveComentSAV.Value = 0;
                Pbar_SaveComentSAV.Visibility = Visibility.Visible;
                serialframe.AK = 0;
                serialframe.DATA = "";
                serialframe.CMD = (UInt16)msg.getCommentSAV;
                job.LoadComment(serialframe);
            }
        }
        private void bt_deleteCommentSAV_Click(object sender, RoutedEventArgs e)
        {
            // The frame starts from the SerialFrame(true) constructor, and the delete code travels
            // through the same setCommentMaint call as a save.
            SerialFrame serialframe= new SerialFrame(true);
            Job job = (Job)this.FindResource("Metier");
            Pbar_SaveComentSAV.Value = 0;
            Pbar_SaveComentSAV.Visibility = Visibility.Visible;
            serialframe.AK = 0;
            serialframe.DATA = "";
            serialframe.CMD = (UInt16)msg.delCommentSAV;
            job.setCommentMaint(serialframe);
        }

        private void bt_SaveCommentCustomer_Click(object sender, RoutedEventArgs e)
        {
            initError();
            SerialFrame serialframe;
            serialframe = new SerialFrame();
            // The customer actions reset and show the SAV progress bar; ProcessTimer updates it
            // together with Pbar_SaveComentCustomer.
            Pbar_SaveComentSAV.Value = 0;
            Pbar_SaveComentSAV.Visibility = Visibility.Visible;
            serialframe.CMD = (UInt16)msg.dataCommentClient;
            serialframe.AK = (UInt16)msg.dataCommentClient;
            // Same framing as the non-HTA SAV comment; customer comments have no HTA layout.
            serialframe.DATA = "\n\n" + SeparatorComment
                                      + "\n" + System.DateTime.Now.ToString()
                                      + "\n" + SeparatorComment
                                      + "\n" + txt_AddCommentCustomer.Text
                                      + "\n" + SeparatorComment;
            Job job = (Job)FindResource("Metier");
            job.setCommentMaint(serialframe);
        }
        private void bt_LoadCommentCustomer_Click(object sender, RoutedEventArgs e)
        {
            SerialFrame serialframe;
            serialframe = new SerialFrame();
            Job job = (Job)this.FindResource("Metier");
            // Clears the customer text box before the getCommentClient request.
            txt_ComentCustomer.Text = "";
            Pbar_SaveComentSAV.Value = 0;
            Pbar_SaveComentSAV.Visibility = Visibility.Visible;
            serialframe.AK = 0;
            serialframe.DATA = "";
            serialframe.CMD = (UInt16)msg.getCommentClient;
            job.LoadComment(serialframe);
        }
        private void bt_deleteCommentCustomer_Click(object sender, RoutedEventArgs e)
        {
            SerialFrame serialframe = new SerialFrame(true);
            Job job = (Job)this.FindResource("Metier");
            Pbar_SaveComentSAV.Value = 0;
            Pbar_SaveComentSAV.Visibility = Visibility.Visible;
            serialframe.AK = 0;
            serialframe.DATA = "";
            // Deleting the customer comment uses the same empty frame as the SAV delete, with the
            // delCommentClient code.
            serialframe.CMD = (UInt16)msg.delCommentClient;
            job.setCommentMaint(serialframe);
        }
        /// <summary>
        /// This wrapper and CreateFileXLM_Parametre do nothing when the Metier resource holds null;
        /// reading and writing the parameter file is left to the Job.
        /// </summary>
        private void LoadFileXLM_Parametre(String FileXML_Name)
        {
            Job job = (Job)FindResource("Metier");
            if (job != null)
            {
                job.LoadFileXLM_Parametre(FileXML_Name);
            }
        }
        private void CreateFileXLM_Parametre(String FileXML_Name)
        {
            // Create Document
            Job job = (Job)FindResource("Metier");
            if (job != null)
            {
                job.SaveFileXLM_Parametre(FileXML_Name);
            }
        }
        /// <summary>
        /// The picked day goes into the date box in the current culture's short date format, which
        /// bt_UpdateValue_Click later sends as the DateKey value; closing without a pick leaves the
        /// text alone.
        /// </summary>
        private void datePicker_Param_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (datePicker_Param.SelectedDate.HasValue)
            {
                txt_Param_Date.Text = datePicker_Param.SelectedDate.Value.ToShortDateString();
            }
        }

        /// <summary>
        /// Check Value in textbox + in help of topic
        /// Function : check if the control is digit and dont writte keyboard letters
        /// </summary>
        private void CheckDigitValue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Because && binds tighter than ||, this reads as Shift held with Caps Lock off, or no
            // Shift with Caps Lock on: exactly one of the two active. Only then do the top-row
            // digit keys pass.
            if ((e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift)) && !e.KeyboardDevice.IsKeyToggled(Key.Capital) || (!e.KeyboardDevice.IsKeyDown(Key.LeftShift) && !e.KeyboardDevice.IsKeyDown(Key.RightShift) && e.KeyboardDevice.IsKeyToggled(Key.Capital)))
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    e.Handled = false;
                    return;
                }
            }
            // Numeric keypad digits always pass; any other key is marked handled.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Value definetly writte into the textbox
        /// Function : check if the textbox contain dot inside
        /// </summary>
        private void CheckDigitValue_KeyDownTimeSec(object sender, System.Windows.Input.KeyEventArgs e)
        {

            // The text is read before the key is applied, to check whether it already holds a
            // separator.
            string inputted = ((System.Windows.Controls.TextBox)sender).Text;
            // Func. Conf nbr shift +  Alp. Num
            if (((e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift)) && !e.KeyboardDevice.IsKeyToggled(Key.Capital)) || (!e.KeyboardDevice.IsKeyDown(Key.LeftShift) && !e.KeyboardDevice.IsKeyDown(Key.RightShift) && e.KeyboardDevice.IsKeyToggled(Key.Capital)))
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    e.Handled = false;
                    return;
                }
            }

            // Similator keypad
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal || e.Key == Key.OemComma)
            {
                e.Handled = false;
                // A decimal key passes only while the text holds neither '.' nor ','; with "12,5"
                // typed, another comma or keypad decimal is blocked. The main keyboard period key
                // is not among the allowed keys.
                if ((e.Key == Key.Decimal || e.Key == Key.OemComma) && (inputted.Contains('.') || inputted.Contains(',')))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false; // No control
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Check the input value in function of buffer.
        /// </summary>
        private void CheckValue_TextChangedTimeSec(System.Object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox tbValue = (System.Windows.Controls.TextBox)sender;
            try
            {
                // The text is normalised to a comma decimal separator, and parsed with either
                // separator read as the decimal point, whatever the culture. For example "12.5"
                // becomes "12,5".
                // Assigning Text inside TextChanged raises this handler again, but on that second
                // pass the text holds no dot, so the replace is a no-op and the recursion stops
                // after one extra call.
                string buff = tbValue.Text.Replace('.', ',');
                if (!buff.Equals(tbValue.Text))
                {
                    tbValue.Text = buff;
                    tbValue.SelectionStart = tbValue.Text.Length;
                }
                float valuef = float.Parse(buff.Replace(',', '.'), CultureInfo.InvariantCulture);
                // Values above 100 are clamped, so "150" becomes "100", and the handler runs once
                // more on that text, where 100 is not above 100. Empty or non-numeric text makes
                // float.Parse throw, and the empty catch leaves such text as typed.
                if (valuef > 100)
                {
                    tbValue.Text = "100";
                }
            }
            catch
            { }
        }

        private void bt_Param_LastMessage_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            // Every reset below asks for OK first and sends nothing on Cancel; the single command
            // lands at index 0 and the post-increment leaves lenght_array at 1.
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UPDATE_FILE_CRIMP_COMT;
                job.SetInfo(CMDinfoSet);
            }
        }
        private void bt_Param_ResetCrimpFile_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                // Same confirm-then-send pattern, with the UPDATE_FILE_CRIMP command.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UPDATE_FILE_CRIMP;
                job.SetInfo(CMDinfoSet);
            }
        }
        private void bt_Param_UsedTime_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                // Same pattern, with the USEDTIMECOUNTER command.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.USEDTIMECOUNTER;
                job.SetInfo(CMDinfoSet);
            }
        }
        private void bt_Param_ResetCounterDiag_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                // Same pattern, with the DAIGCOUNT command.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.DAIGCOUNT;
                job.SetInfo(CMDinfoSet);
            }
        }
        private void bt_Param_ResetCounterError_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                // Same pattern, with the USEDCOUNTERWAV command.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.USEDCOUNTERWAV;
                job.SetInfo(CMDinfoSet);
            }
        }
        private void bt_UpdateRetMode_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            CMDinfoSet.lenght_array = 0;
            CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.AnaRetMode;
            // The command is stored at index 0 before the increment, so enumCMD[0] and Data[0]
            // form the pair; the selection is sent as its index text, so the third entry is "2"
            // and no selection is "-1".
            CMDinfoSet.Data[CMDinfoSet.lenght_array++] = Cb_AnaRetMode.SelectedIndex.ToString();
            job.SetInfo(CMDinfoSet);
        }

        private void bt_UpdateValue_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            CMDinfoSet.lenght_array = 0;
            // HTA boards get 5 command and value pairs, other boards 22; each pair is written at
            // the current lenght_array, which the post-increment then advances, so lenght_array
            // ends equal to the number of pairs.
            if (job.IsHTABoard)
            {
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.name_component;
                // {0,-25} left-aligns the text in a field of at least 25 characters, padding with
                // spaces on the right, so "AB12" is sent as AB12 followed by 21 spaces; longer
                // text is not cut.
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = string.Format("{0,-25}", txt_Param_TypeBoard.Text);
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.SerialNumberKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = string.Format("{0,-25}", txt_Param_SerialNumber.Text);
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.UsedSapCounter;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_CounterSAV.Text;
                // Only the HTA branch sends the total counter.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.UPDATE_TOTAL_USED;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_CounterTotal.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.DateKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Date.Text;
            }
            else
            {
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.name_component;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = string.Format("{0,-25}", txt_Param_TypeBoard.Text);
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.SerialNumberKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = string.Format("{0,-25}", txt_Param_SerialNumber.Text);
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.UsedSapCounter;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_CounterSAV.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.DateKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Date.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.CrimpTimeMax;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_TimeCycleMax.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.TimeToStopCrimp;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_TimeToStopCrimp.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.PowerCrimpMaxKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Powers.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.TEMP_MAXKEY;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_TemperaturMax.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.RetMode;
                // Combo boxes are sent as their SelectedIndex text, -1 when nothing is selected.
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = Cb_RetMode.SelectedIndex.ToString();
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.SelectionTypeHCB;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = Cb_DetectMode.SelectedIndex.ToString();
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.P_MinKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Pmini.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.P_Max_errorKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Perreur.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.T_Max_errorKey;
                // The T_Max_errorKey value is the fixed text "10", not read from any control.
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = "10";
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.V_MaxKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Urech.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.V_MinKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Umini.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.P_StopKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Pdecl.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.T_StopKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Parret.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.Str_StopKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_STRdecl.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.Str_T_StopKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_STRarret.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.Str_MinKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_STRmini.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.Str_max_errorKey;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_STRerreur.Text;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array] = EnumUpdateInfoCMD.tmc_t7_sup;
                CMDinfoSet.Data[CMDinfoSet.lenght_array++] = txt_Param_Time.Text;
            }

            // The whole list goes to the Job in one SetInfo call.
            job.SetInfo(CMDinfoSet);
        }
        private void bt_ReadValue_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");

            // Clear all static textbox.
            ClearTxtValue();

            // Read requests carry no Data; HTA boards are asked for 6 values and other boards for
            // 31, and lenght_array ends at that count.
            CMDinfoSet.lenght_array = 0;
            if (job.IsHTABoard)
            {
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.SerialNumberKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.name_component;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.GPS_Within_Area;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UsedSapCounter;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.DateKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Long;
            }
            else
            {
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.GPS_Within_Area;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.SerialNumberKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.name_component;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Laat;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UsedCounterReachSap;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.USEDTIMECOUNTER;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UPDATE_FILE_CRIMP_COMT;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.RetMode;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.SelectionTypeHCB;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Long;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.DateKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.USEDCOUNTERWAV;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.UsedSapCounter;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.PowerCrimpMaxKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.TextPos;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.CrimpTimeMax;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.TimeToStopCrimp;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.TEMP_MAXKEY;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.P_MinKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.P_Max_errorKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.T_Max_errorKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.V_MaxKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.V_MinKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.P_StopKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.T_StopKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Str_StopKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Str_T_StopKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Str_MinKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.Str_max_errorKey;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.DAIGCOUNT;
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.tmc_t7_sup;
            }
            // isGetter is set true on this request as on the HTA comment read, and the same struct
            // then goes to GetInfo.
            CMDinfoSet.isGetter = true;
            job.GetInfo(CMDinfoSet);
        }
        private void bt_LoadValue_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "xml file|*.xml";
            openFileDialog.Title = "Save Result Communication frame on xml format file";
            openFileDialog.ShowDialog();
            // The chosen path goes to LoadFileXLM_Parametre, which only forwards it to the Job.
            LoadFileXLM_Parametre(openFileDialog.FileName);
        }
        private void bt_SaveValue_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml file|*.xml";
            saveFileDialog.Title = "Save Result Communication frame on xml format file";
            saveFileDialog.ShowDialog();
            // The chosen path goes to CreateFileXLM_Parametre, which only forwards it to the Job.
            CreateFileXLM_Parametre(saveFileDialog.FileName);
        }
        private void bt_GetFileHEX_Click(object sender, RoutedEventArgs e)
        {
            initError();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The path is emptied before the dialog, so a cancelled dialog leaves it empty and
            // bt_LoadBoot_Click then reports an incorrect path.
            fileHEXOpen = "";
            openFileDialog.Filter = "Hex file|*.hex";
            openFileDialog.Title = "select .HEX file ";
            openFileDialog.ShowDialog();
            fileHEXOpen = openFileDialog.FileName;
            // The path is also shown in a text box, and that box, not this field, supplies the
            // path that is finally sent.
            txt_bootFileName.Text = fileHEXOpen;
        }
        private void bt_LoadBoot_Click(object sender, RoutedEventArgs e)
        {
            Job job = (Job)FindResource("Metier");
            // USB is checked before Bluetooth, so with both connected the USB branch runs; both
            // branches then do the same thing.
            if (job.USB_Status)
            {
                if (fileHEXOpen != "")
                {
                    // fileHEXOpen only has to be non-empty here; the path passed to setFileHex is
                    // read again from the text box, so an edit made there replaces the chosen
                    // file.
                    fileHEXOpen = txt_bootFileName.Text;
                    job.setFileHex(fileHEXOpen);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Error: the path is incorrect.");
                }
            }
            else if (job.BT_Status)
            {
                if (fileHEXOpen != "")
                {
                    fileHEXOpen = txt_bootFileName.Text;
                    job.setFileHex(fileHEXOpen);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Error: the path is incorrect.");
                }
            }
            else
            { 
                System.Windows.Forms.MessageBox.Show("Please, connect the device");
            }
        }

        public void updateLanguage(uint Id_Language)
        {
            // The language change is made on the shared LoadLanguage resource; the page keeps no
            // texts of its own for it.
            ref_langue.changeLanguage(Id_Language);
        }

        public void ClearTxtValue()
        {
            // Nine parameter text boxes are cleared; the other parameter boxes and the combo boxes
            // keep their values.
            this.txt_Param_TypeBoard.Text = "";
            this.txt_Param_SerialNumber.Text = "";
            this.txt_Param_CounterSAV.Text = "";
            this.txt_Param_Date.Text = "";
            this.txt_Param_TimeCycleMax.Text = "";
            this.txt_Param_Powers.Text = "";
            this.txt_Param_Force.Text = "";
            this.txt_Param_TemperaturMax.Text = "";
            this.txt_Param_Time.Text = "";
        }

        public void updateDataGraph(object selectedItem)
        {
            // A null selection changes nothing, so the last drawn curve stays on the plot.
            if (selectedItem != null)
            {
                PointD[] double_I, double_F, double_T, double_P;
                // The item is taken as a Curve; its intensity, torque, tension and power point
                // arrays become the four series.
                Curve curve = selectedItem as Curve;
                double_I = curve.Intensity;
                double_F = curve.Torque;
                double_T = curve.Tension;
                double_P = curve.Powers;

                // Resizing each X and Y buffer to its series length keeps points of an earlier,
                // longer curve out of the plot; a curve with 250 intensity points shrinks both
                // intensity buffers from 1000 to 250.
                Array.Resize(ref double_X_I, double_I.Length);
                Array.Resize(ref double_Y_I, double_I.Length);

                int index = 0;
                foreach (var item in double_I)
                {
                    double_X_I[index] = item.X;
                    double_Y_I[index] = item.Y;
                    index++;
                }

                Array.Resize(ref double_X_F, double_F.Length);
                Array.Resize(ref double_Y_F, double_F.Length);

                index = 0;
                foreach (var item in double_F)
                {
                    double_X_F[index] = item.X;
                    double_Y_F[index] = item.Y;
                    index++;
                }

                Array.Resize(ref double_X_T, double_T.Length);
                Array.Resize(ref double_Y_T, double_T.Length);

                index = 0;
                foreach (var item in double_T)
                {
                    double_X_T[index] = item.X;
                    double_Y_T[index] = item.Y;
                    index++;
                }

                Array.Resize(ref double_X_P, double_P.Length);
                Array.Resize(ref double_Y_P, double_P.Length);

                index = 0;
                foreach (var item in double_P)
                {
                    double_X_P[index] = item.X;
                    double_Y_P[index] = item.Y;
                    index++;
                }
                updateGraphe(double_X_I, double_Y_I, double_X_F, double_Y_F, double_X_T, double_Y_T, double_X_P, double_Y_P, double_P.Length);
            }
        }

        /// <summary>
        /// Draws the series of the selected curve whose check box is ticked: Current (intensity),
        /// Strength (torque), VBatt (tension) and Power. Each series is drawn with its own length.
        /// </summary>
        public void updateGraphe(double[] x_I, double[] y_I, double[] x_F, double[] y_F, double[] x_T, double[] y_T, double[] x_P, double[] y_P, int nb_Point)
        {
            // Removing every LineGraph first makes each call a full redraw, so unticked series
            // disappear and ticked ones are never drawn twice.
            plotter.Children.RemoveAll(typeof(LineGraph));
            // IsChecked is a nullable bool, so an indeterminate box counts as unticked.
            if (DFCheckBoxCurrent.IsChecked == true)
            {
                AddLineGraph(x_I, y_I, System.Windows.Media.Colors.Red, ref_langue.CHkit_Intensity);
            }
            if (DFCheckBoxStrength.IsChecked == true)
            {
                AddLineGraph(x_F, y_F, System.Windows.Media.Colors.Blue, ref_langue.CHkit_Force);
            }
            if (DFCheckBoxVbat.IsChecked == true)
            {
                AddLineGraph(x_T, y_T, System.Windows.Media.Colors.Green, ref_langue.CHkit_Tension);
            }
            if (DFCheckBoxPower.IsChecked == true)
            {
                AddLineGraph(x_P, y_P, System.Windows.Media.Colors.Orange, ref_langue.CHkit_Powers);
            }
        }

        private void AddLineGraph(double[] x, double[] y, System.Windows.Media.Color color, string description)
        {
            // Zip pairs X and Y by position and stops at the shorter array, so 5 X values and 3 Y
            // values give 3 points.
            EnumerableDataSource<System.Windows.Point> source = new EnumerableDataSource<System.Windows.Point>(x.Zip(y, (X, Y) => new System.Windows.Point(X, Y)));
            // The identity mapping makes the data source use each Point's X and Y directly as plot
            // coordinates.
            source.SetXYMapping(point => point);
            // Each series is drawn 2 units thick and labelled with the given description.
            plotter.AddLineGraph(source, color, 2, description);
        }

        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            // Only the first newly selected item is drawn; a pure deselection leaves the plot as
            // it is.
            if (e.AddedItems.Count > 0)
            {
                updateDataGraph(e.AddedItems[0]);
            }
        }

        /// <summary>
        /// Init variable customer for the last Error message.
        /// </summary>
        private void initError()
        {
            // Called at the start of many actions so that an error message shown afterwards
            // belongs to the latest one.
            Job job = (Job)FindResource("Metier");
            job.ErrorMessage = "";
        }

        /// <summary>
        /// Special function create to write inside the file.
        /// </summary>
        private bool WriteAllText(string filename, string txt, Encoding encoding = null)
        {
            try
            {
                // The writer opens in append mode, so text goes after any existing content and a
                // missing file is created; without an encoding it writes UTF-8 with no byte order
                // mark.
                using (StreamWriter streamWriter = new StreamWriter(filename, true, encoding ?? new UTF8Encoding(false)))
                {
                    streamWriter.Write(txt);
                }
            }
            catch (Exception)
            {
                // Any exception, such as a locked file or a bad path, becomes false, and the
                // caller gets no detail.
                return false;
            }
            return true;
        }

        private void txt_ComentSAV_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Update Graph in function of checkbox configuration.
        /// </summary>
        private void DFCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected updateDataGraph returns at once, so ticking a box draws
            // nothing.
            updateDataGraph(dataGrid1.SelectedItem);
        }

        private void dataGridFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Each newly selected file row asks the Job for that crimp file by name.
                readselectedfileXlmCrimp(e.AddedItems[0]);
            }
        }

        /// <summary>
        /// Asocitaion between the object select in tabular file and the associated xml file.
        /// </summary>
        /// <param name="selectedItem"></param>
        public void readselectedfileXlmCrimp(object selectedItem)
        {
            if (selectedItem != null)
            {
                // The row is taken as FilesCrimpName, and its NameFile is what the Job receives.
                FilesCrimpName file = selectedItem as FilesCrimpName;
                Job job = (Job)FindResource("Metier");
                job.getCrimpFileNew(file.NameFile);
            }
        }

        public int obj { get; set; }

        private void bt_Param_ResetNbrCycle_Click(object sender, RoutedEventArgs e)
        {
            UpdateInfoStruct CMDinfoSet = new UpdateInfoStruct(true);
            Job job = (Job)FindResource("Metier");
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("This action need confirmation", "Confirmation", System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                CMDinfoSet.lenght_array = 0;
                // Same confirm-then-send pattern as the other resets, with the CompteurCycle
                // command.
                CMDinfoSet.enumCMD[CMDinfoSet.lenght_array++] = EnumUpdateInfoCMD.CompteurCycle;
                job.SetInfo(CMDinfoSet);
            }
        }

        private void btSearchBluetooth_Click(object sender, RoutedEventArgs e)
        {
            Job job = (Job)FindResource("Metier");
            if (job != null)
            {
                // Searching is left wholly to the Job; this page only forwards the click.
                job.BT_SearchDevice();
            }
        }

        private void btConnectBluetooth_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // List rows are read as strings; any other item type gives null, and then no
            // connection is attempted.
            String selectedName = ((System.Windows.Controls.ListView)sender).SelectedItem as String;
            if (selectedName != null)
            {
                Job job = (Job)FindResource("Metier");
                if (job != null)
                {
                    job.BT_ConnectDevice(selectedName);
                }
            }
        }

    }
}
