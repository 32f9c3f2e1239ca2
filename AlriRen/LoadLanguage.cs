/*
 * Holds every caption the user interface shows as a bindable string property, and fills these
 * captions from XML so the application can be shown in several languages. The constructor first
 * sets built-in defaults with InitDefaultData. It then reads language.xml from the executable's
 * folder through ReadFileName_LanguageInfo to get the language list and the selected ID. When that
 * read finds a matching language file, UpdateLanguageSelect replaces each caption with the Header
 * attribute of its tag, and keeps the current text for any tag that is missing. changeLanguage
 * writes a new selected ID back to language.xml through updateFileXLM_Language and repeats the
 * read-and-apply sequence; if that read fails, it falls back to InitDefaultData. Each setter calls
 * OnPropertyChanged only when the text really changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;

namespace AlriRen
{
    /// <summary>
    /// Setters call OnPropertyChanged, which comes from VMBase. The class mixes two kinds of state:
    /// the language-index state (selected ID, language list, file paths) and the caption properties
    /// that views read.
    /// </summary>
    public class LoadLanguage : VMBase
    {
        // All variables
        
        // ********* Main ********************
        private string str_path = "";
        // ********* XML ********************
        public string name_FileXLM = "";
        /// <summary>
        /// Display name of the language whose ID matched SelectedLanguage in the last scan of
        /// language.xml. ReadFileName_LanguageInfo returns true only when this and name_FileXLM are
        /// both non-empty. Nothing in this class clears either field, so a later scan that matches
        /// no item leaves the earlier values in place.
        /// </summary>
        public string Selected_Language = "";
        public LanguageInfo Language_info = null;
        /// <summary>
        /// Full path of language.xml, which the constructor builds from the executable's folder.
        /// Both ReadFileName_LanguageInfo and updateFileXLM_Language receive or read this path.
        /// When it is empty, both of them skip loading.
        /// </summary>
        public string FileNameXLM_LanguageInfo = "";
        /// <summary>
        /// Rebuilt from the ItemLanguage elements on each successful scan of language.xml. The
        /// collection is created once and then cleared and refilled, never replaced, so a view
        /// bound to this instance keeps the same collection object and receives its Clear and Add
        /// change notifications.
        /// </summary>
        public ObservableCollection<LanguageInfo> Language_InfoList = new ObservableCollection<LanguageInfo>();


        // *********Language XML ***********************   Liste of tags

        private string name_Language = "";
        /// <summary>
        /// Set only by ReadFileName_LanguageInfo, to the languageName of the matched ItemLanguage
        /// and at the same moment as Selected_Language. It starts as an empty string, and
        /// UpdateLanguageSelect never looks it up in a language file.
        /// </summary>
        public string Name_Language
        {
            get
            {
                return name_Language;
            }
            set
            {
                // String inequality compares contents, so assigning the same text again does not
                // call OnPropertyChanged. Every setter in the class follows this pattern, so a
                // bulk reload notifies only for captions whose text actually changed.
                if (name_Language != value)
                {
                    name_Language = value;
                    OnPropertyChanged("Name_Language");
                }
            }
        }
   
        private uint iD_Language = 0;
        /// <summary>
        /// Holds the Id attribute of SelectedLanguage in language.xml, parsed with
        /// Convert.ToUInt32; for example, Id="2" gives 2. ReadFileName_LanguageInfo compares it
        /// with each ItemLanguage Id to choose the caption file. It stays 0 until a read succeeds.
        /// </summary>
        public UInt32 ID_Language
        {
            get
            {
                return iD_Language;
            }
            set
            {
                if (iD_Language != value)
                {
                    iD_Language = value;
                    OnPropertyChanged("ID_Language");
                }
            }
        }

        private string tool_Identification;
        /// <summary>
        /// Defaults to "Tool Identification". It is read from the tag tool_Identification, whose
        /// first letter is lower case. GetElementsByTagName matches names case-sensitively, so a
        /// tag spelled Tool_Identification would be ignored and the current text kept.
        /// </summary>
        public string Tool_Identification
        {
            get
            {
                return tool_Identification;
            }
            set
            {
                if (tool_Identification != value)
                {
                    tool_Identification = value;
                    OnPropertyChanged("Tool_Identification");
                }
            }
        }

        private string crimping_tool;
        /// <summary>
        /// Defaults to "Crimp tool". UpdateLanguageSelect replaces it with the Header of the
        /// crimping_tool tag.
        /// </summary>
        public string Crimping_tool
        {
            get
            {
                return crimping_tool;
            }
            set
            {
                if (crimping_tool != value)
                {
                    crimping_tool = value;
                    OnPropertyChanged("Crimping_tool");
                }
            }
        }
      
        private string type;
        /// <summary>
        /// Defaults to "Type". It is read from the lower-case tag type.
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    OnPropertyChanged("Type");
                }
            }
        }
      
        private string serial_Number;
        /// <summary>
        /// Defaults to "Serial Number" and is read from the tag serial_Number.
        /// Param_Check_SerialNumber has the same default text but reads its own tag.
        /// </summary>
        public string Serial_Number
        {
            get
            {
                return serial_Number;
            }
            set
            {
                if (serial_Number != value)
                {
                    serial_Number = value;
                    OnPropertyChanged("Serial_Number");
                }
            }
        }
      
        private string firmwar;
        /// <summary>
        /// Defaults to the full word "Firmware", even though both the property and its tag,
        /// firmwar, use the shorter spelling.
        /// </summary>
        public string Firmwar
        {
            get
            {
                return firmwar;
            }
            set
            {
                if (firmwar != value)
                {
                    firmwar = value;
                    OnPropertyChanged("Firmwar");
                }
            }
        }
      
        private string temperature;
        /// <summary>
        /// Defaults to "Temperature" and is read from the tag Temperature. Error_Temperature starts
        /// with the same text but reads Error_Temperature.
        /// </summary>
        public string Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                if (temperature != value)
                {
                    temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }
     
        private string vbatt;
        /// <summary>
        /// Defaults to "VBat (V)" and is read from the tag Vbatt. DG_VBatt shares this default text
        /// but reads its own tag DG_VBatt, so a language file can word the two differently.
        /// </summary>
        public string Vbatt
        {
            get
            {
                return vbatt;
            }
            set
            {
                if (vbatt != value)
                {
                    vbatt = value;
                    OnPropertyChanged("Vbatt");
                }
            }
        }
       
        private string warranty_Information;
        /// <summary>
        /// Defaults to "Warranty Informations" and is read from the tag warranty_Information.
        /// </summary>
        public string Warranty_Information
        {
            get
            {
                return warranty_Information;
            }
            set
            {
                if (warranty_Information != value)
                {
                    warranty_Information = value;
                    OnPropertyChanged("Warranty_Information");
                }
            }
        }
     
        private string beginning;
        /// <summary>
        /// Defaults to "Start" and is read from the tag beginning. Param_Check_BeginDate also
        /// defaults to "Start" but is translated separately.
        /// </summary>
        public string Beginning
        {
            get
            {
                return beginning;
            }
            set
            {
                if (beginning != value)
                {
                    beginning = value;
                    OnPropertyChanged("Beginning");
                }
            }
        }
    
        private string using_time;
        /// <summary>
        /// Defaults to "Using time (s)" and is read from the tag using_time. The unit suffix is
        /// part of the caption text, so a translation must supply its own.
        /// </summary>
        public string Using_time
        {
            get
            {
                return using_time;
            }
            set
            {
                if (using_time != value)
                {
                    using_time = value;
                    OnPropertyChanged("Using_time");
                }
            }
        }
       
        private string nbr_Cycles;
        /// <summary>
        /// Defaults to "Nbr Cycles" and is read from the tag Nbr_Cycles, which matches the property
        /// name exactly.
        /// </summary>
        public string Nbr_Cycles
        {
            get
            {
                return nbr_Cycles;
            }
            set
            {
                if (nbr_Cycles != value)
                {
                    nbr_Cycles = value;
                    OnPropertyChanged("Nbr_Cycles");
                }
            }
        }
      
        private string counter_SAV;
        /// <summary>
        /// Defaults to "SAV Counter" and is read from the tag Counter_SAV. Param_Check_CounterSAV
        /// has the same default text under its own tag.
        /// </summary>
        public string Counter_SAV
        {
            get
            {
                return counter_SAV;
            }
            set
            {
                if (counter_SAV != value)
                {
                    counter_SAV = value;
                    OnPropertyChanged("Counter_SAV");
                }
            }
        }
      
        private string synchronisation;
        /// <summary>
        /// Defaults to "Sync" and is read from the lower-case tag synchronisation.
        /// </summary>
        public string Synchronisation
        {
            get
            {
                return synchronisation;
            }
            set
            {
                if (synchronisation != value)
                {
                    synchronisation = value;
                    OnPropertyChanged("Synchronisation");
                }
            }
        }
      
        private string pC_Date;
        /// <summary>
        /// Defaults to "PC Date" and is read from the tag PC_Date.
        /// </summary>
        public string PC_Date
        {
            get
            {
                return pC_Date;
            }
            set
            {
                if (pC_Date != value)
                {
                    pC_Date = value;
                    OnPropertyChanged("PC_Date");
                }
            }
        }
      
        private string tool_Date;
        /// <summary>
        /// Defaults to "Tool Date" and is read from the tag Tool_Date.
        /// </summary>
        public string Tool_Date
        {
            get
            {
                return tool_Date;
            }
            set
            {
                if (tool_Date != value)
                {
                    tool_Date = value;
                    OnPropertyChanged("Tool_Date");
                }
            }
        }
      
        private string errors;
        /// <summary>
        /// Defaults to "Errors" and is read from the tag Errors.
        /// </summary>
        public string Errors
        {
            get
            {
                return errors;
            }
            set
            {
                if (errors != value)
                {
                    errors = value;
                    OnPropertyChanged("Errors");
                }
            }
        }
      
        private string counter_Errors;
        /// <summary>
        /// Defaults to "Errors Counter" and is read from the tag Counter_Errors.
        /// </summary>
        public string Counter_Errors
        {
            get
            {
                return counter_Errors;
            }
            set
            {
                if (counter_Errors != value)
                {
                    counter_Errors = value;
                    OnPropertyChanged("Counter_Errors");
                }
            }
        }
      
        private string last_error;
        /// <summary>
        /// Defaults to "Last error". The lookup uses the tag Last_Error with a capital E, not the
        /// property's spelling, so only that exact tag name changes this caption.
        /// </summary>
        public string Last_error
        {
            get
            {
                return last_error;
            }
            set
            {
                if (last_error != value)
                {
                    last_error = value;
                    OnPropertyChanged("Last_error");
                }
            }
        }

        private string power;
        /// <summary>
        /// Defaults to "Power" and is read from the tag Power. CHkit_Powers starts with the same
        /// word but reads CHkit_Powers.
        /// </summary>
        public string Power
        {
            get
            {
                return power;
            }
            set
            {
                if (power != value)
                {
                    power = value;
                    OnPropertyChanged("Power");
                }
            }
        }
      
        private string force;
        /// <summary>
        /// Defaults to "Strength", not the property's own name, and is read from the tag Force.
        /// Error_Force and CHkit_Force also start as "Strength".
        /// </summary>
        public string Force
        {
            get
            {
                return force;
            }
            set
            {
                if (force != value)
                {
                    force = value;
                    OnPropertyChanged("Force");
                }
            }
        }
      
        private string timeCycleMax;
        /// <summary>
        /// Defaults to "Max Time Cycle (s)" and is read from the tag TimeCycleMax. It is separate
        /// from CycleMaxTime, which has its own default and tag.
        /// </summary>
        public string TimeCycleMax
        {
            get
            {
                return timeCycleMax;
            }
            set
            {
                if (timeCycleMax != value)
                {
                    timeCycleMax = value;
                    OnPropertyChanged("TimeCycleMax");
                }
            }
        }
       
        private string timeToStopCrimp;
        /// <summary>
        /// Defaults to "Time To Stop Crimp Cycle (s)" and is read from the tag TimeToStopCrimp.
        /// </summary>
        public string TimeToStopCrimp
        {
            get
            {
                return timeToStopCrimp;
            }
            set
            {
                if (timeToStopCrimp != value)
                {
                    timeToStopCrimp = value;
                    OnPropertyChanged("TimeToStopCrimp");
                }
            }
        }
       
        private string temperatureMax;
        /// <summary>
        /// Defaults to "Max T°". The degree sign survives only if the language file is saved and
        /// loaded in an encoding that XmlDocument decodes correctly.
        /// </summary>
        public string TemperatureMax
        {
            get
            {
                return temperatureMax;
            }
            set
            {
                if (temperatureMax != value)
                {
                    temperatureMax = value;
                    OnPropertyChanged("TemperatureMax");
                }
            }
        }
      
        private string gPS;
        /// <summary>
        /// Defaults to "GPS data" and is read from the tag GPS. Error_GPS defaults to the shorter
        /// "GPS".
        /// </summary>
        public string GPS
        {
            get
            {
                return gPS;
            }
            set
            {
                if (gPS != value)
                {
                    gPS = value;
                    OnPropertyChanged("GPS");
                }
            }
        }
     
        private string returnIMax;
        /// <summary>
        /// Defaults to "Max return Current" and is read from the tag ReturnIMax.
        /// </summary>
        public string ReturnIMax
        {
            get
            {
                return returnIMax;
            }
            set
            {
                if (returnIMax != value)
                {
                    returnIMax = value;
                    OnPropertyChanged("ReturnIMax");
                }
            }
        }

        private string filtres;
        /// <summary>
        /// Defaults to "Filters" and is read from the tag Filtres.
        /// </summary>
        public string Filtres
        {
            get
            {
                return filtres;
            }
            set
            {
                if (filtres != value)
                {
                    filtres = value;
                    OnPropertyChanged("Filtres");
                }
            }
        }
     
        private string by_date;
        /// <summary>
        /// Defaults to "By date" and is read from the tag By_date.
        /// </summary>
        public string By_date
        {
            get
            {
                return by_date;
            }
            set
            {
                if (by_date != value)
                {
                    by_date = value;
                    OnPropertyChanged("By_date");
                }
            }
        }
      
        private string by_Error;
        /// <summary>
        /// Defaults to "By Error" and is read from the tag By_Error.
        /// </summary>
        public string By_Error
        {
            get
            {
                return by_Error;
            }
            set
            {
                if (by_Error != value)
                {
                    by_Error = value;
                    OnPropertyChanged("By_Error");
                }
            }
        }
      
        private string by_value;
        /// <summary>
        /// Defaults to "By value" and is read from the tag By_value.
        /// </summary>
        public string By_value
        {
            get
            {
                return by_value;
            }
            set
            {
                if (by_value != value)
                {
                    by_value = value;
                    OnPropertyChanged("By_value");
                }
            }
        }
       
        private string update;
        /// <summary>
        /// Defaults to "Connect", not a word matching the property name, and is read from the tag
        /// Update.
        /// </summary>
        public string Update
        {
            get
            {
                return update;
            }
            set
            {
                if (update != value)
                {
                    update = value;
                    OnPropertyChanged("Update");
                }
            }
        }
      
        private string port;
        /// <summary>
        /// Defaults to "Port" and is read from the tag Port.
        /// </summary>
        public string Port
        {
            get
            {
                return port;
            }
            set
            {
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }
      
        private string select;
        /// <summary>
        /// Defaults to "Reset " with a trailing space, which the caption keeps. It is read from the
        /// tag Select.
        /// </summary>
        public string Select
        {
            get
            {
                return select;
            }
            set
            {
                if (select != value)
                {
                    select = value;
                    OnPropertyChanged("Select");
                }
            }
        }
      
        private string apply_filtre;
        /// <summary>
        /// Defaults to "Apply" and is read from the tag Apply_filtre.
        /// </summary>
        public string Apply_filtre
        {
            get
            {
                return apply_filtre;
            }
            set
            {
                if (apply_filtre != value)
                {
                    apply_filtre = value;
                    OnPropertyChanged("Apply_filtre");
                }
            }
        }
      
        private string discard_filtre;
        /// <summary>
        /// Defaults to "Reset" without the trailing space that Select's default has, so the two
        /// captions are different strings.
        /// </summary>
        public string Discard_filtre
        {
            get
            {
                return discard_filtre;
            }
            set
            {
                if (discard_filtre != value)
                {
                    discard_filtre = value;
                    OnPropertyChanged("Discard_filtre");
                }
            }
        }
      
        private string reload_Data;
        /// <summary>
        /// Defaults to "Reload" and is read from the tag Reload_Data.
        /// </summary>
        public string Reload_Data
        {
            get
            {
                return reload_Data;
            }
            set
            {
                if (reload_Data != value)
                {
                    reload_Data = value;
                    OnPropertyChanged("Reload_Data");
                }
            }
        }
      
        private string save_CrimpFileXML;
        /// <summary>
        /// Defaults to "Save", the same text as Param_Bt_SaveFileConfig. Each reads its own tag,
        /// Save_CrimpFileXML and Param_Bt_SaveFileConfig.
        /// </summary>
        public string Save_CrimpFileXML
        {
            get
            {
                return save_CrimpFileXML;
            }
            set
            {
                if (save_CrimpFileXML != value)
                {
                    save_CrimpFileXML = value;
                    OnPropertyChanged("Save_CrimpFileXML");
                }
            }
        }
     
        private string save_CurveToPdf;
        /// <summary>
        /// Defaults to "Save Curve" and is read from the tag Save_CurveToPdf.
        /// </summary>
        public string Save_CurveToPdf
        {
            get
            {
                return save_CurveToPdf;
            }
            set
            {
                if (save_CurveToPdf != value)
                {
                    save_CurveToPdf = value;
                    OnPropertyChanged("Save_CurveToPdf");
                }
            }
        }
     
        private string open_CrimpFileXML;
        /// <summary>
        /// Defaults to "Open", as Boot_ButtoOpenDialog also does. It is read from the tag
        /// Open_CrimpFileXML.
        /// </summary>
        public string Open_CrimpFileXML
        {
            get
            {
                return open_CrimpFileXML;
            }
            set
            {
                if (open_CrimpFileXML != value)
                {
                    open_CrimpFileXML = value;
                    OnPropertyChanged("Open_CrimpFileXML");
                }
            }
        }
      
        private string wait_Data;
        /// <summary>
        /// Defaults to "Wait Data" and is read from the tag Wait_Data.
        /// </summary>
        public string Wait_Data
        {
            get
            {
                return wait_Data;
            }
            set
            {
                if (wait_Data != value)
                {
                    wait_Data = value;
                    OnPropertyChanged("Wait_Data");
                }
            }
        }
      
        private string deselect;
        /// <summary>
        /// Defaults to "Disconnect " with a trailing space and is read from the tag Deselect.
        /// </summary>
        public string Deselect
        {
            get
            {
                return deselect;
            }
            set
            {
                if (deselect != value)
                {
                    deselect = value;
                    OnPropertyChanged("Deselect");
                }
            }
        }

        private string error_First = "";
        /// <summary>
        /// The empty initial value is never shown, because the constructor calls InitDefaultData
        /// before anything else and sets "First". Each of the twelve Error_ captions reads a tag
        /// spelled exactly like its property.
        /// </summary>
        public string Error_First
        {
            get
            {
                return error_First;
            }
            set
            {
                if (error_First != value)
                {
                    error_First = value;
                    OnPropertyChanged("Error_First");
                }
            }
        }
      
        private string error_Force = "";
        /// <summary>
        /// Defaults to "Strength", the same text as Force, and is read from the tag Error_Force.
        /// </summary>
        public string Error_Force
        {
            get
            {
                return error_Force;
            }
            set
            {
                if (error_Force != value)
                {
                    error_Force = value;
                    OnPropertyChanged("Error_Force");
                }
            }
        }
      
        private string error_CycleTime = "";
        /// <summary>
        /// Defaults to the lower-case "cycle time" and is read from the tag Error_CycleTime.
        /// </summary>
        public string Error_CycleTime
        {
            get
            {
                return error_CycleTime;
            }
            set
            {
                if (error_CycleTime != value)
                {
                    error_CycleTime = value;
                    OnPropertyChanged("Error_CycleTime");
                }
            }
        }
       
        private string error_Temperature = "";
        /// <summary>
        /// Defaults to "Temperature" and is read from the tag Error_Temperature.
        /// </summary>
        public string Error_Temperature
        {
            get
            {
                return error_Temperature;
            }
            set
            {
                if (error_Temperature != value)
                {
                    error_Temperature = value;
                    OnPropertyChanged("Error_Temperature");
                }
            }
        }
     
        private string error_PowerOrange = "";
        /// <summary>
        /// Defaults to "Power orange" and is read from the tag Error_PowerOrange.
        /// </summary>
        public string Error_PowerOrange
        {
            get
            {
                return error_PowerOrange;
            }
            set
            {
                if (error_PowerOrange != value)
                {
                    error_PowerOrange = value;
                    OnPropertyChanged("Error_PowerOrange");
                }
            }
        }
      
        private string error_ForceOrange = "";
        /// <summary>
        /// Defaults to "Force orange". It uses the word Force, whereas Error_Force defaults to
        /// "Strength".
        /// </summary>
        public string Error_ForceOrange
        {
            get
            {
                return error_ForceOrange;
            }
            set
            {
                if (error_ForceOrange != value)
                {
                    error_ForceOrange = value;
                    OnPropertyChanged("Error_ForceOrange");
                }
            }
        }
      
        private string error_Sensor = "";
        /// <summary>
        /// Defaults to "Sensor" and is read from the tag Error_Sensor.
        /// </summary>
        public string Error_Sensor
        {
            get
            {
                return error_Sensor;
            }
            set
            {
                if (error_Sensor != value)
                {
                    error_Sensor = value;
                    OnPropertyChanged("Error_Sensor");
                }
            }
        }
      
        private string error_SDcard = "";
        /// <summary>
        /// Defaults to "SD card" and is read from the tag Error_SDcard.
        /// </summary>
        public string Error_SDcard
        {
            get
            {
                return error_SDcard;
            }
            set
            {
                if (error_SDcard != value)
                {
                    error_SDcard = value;
                    OnPropertyChanged("Error_SDcard");
                }
            }
        }
    
        private string error_GPS = "";
        /// <summary>
        /// Defaults to "GPS" and is read from the tag Error_GPS.
        /// </summary>
        public string Error_GPS
        {
            get
            {
                return error_GPS;
            }
            set
            {
                if (error_GPS != value)
                {
                    error_GPS = value;
                    OnPropertyChanged("Error_GPS");
                }
            }
        }
      
        private string error_CNT_SavNULL = "";
        /// <summary>
        /// Defaults to "NULL SAV Counter" and is read from the tag Error_CNT_SavNULL.
        /// </summary>
        public string Error_CNT_SavNULL
        {
            get
            {
                return error_CNT_SavNULL;
            }
            set
            {
                if (error_CNT_SavNULL != value)
                {
                    error_CNT_SavNULL = value;
                    OnPropertyChanged("Error_CNT_SavNULL");
                }
            }
        }
      
        private string error_CNT_SavLOW = "";
        /// <summary>
        /// Defaults to "SAV Counter low" and is read from the tag Error_CNT_SavLOW.
        /// </summary>
        public string Error_CNT_SavLOW
        {
            get
            {
                return error_CNT_SavLOW;
            }
            set
            {
                if (error_CNT_SavLOW != value)
                {
                    error_CNT_SavLOW = value;
                    OnPropertyChanged("Error_CNT_SavLOW");
                }
            }
        }
     
        private string error_NoError = "";
        /// <summary>
        /// Defaults to "No error" and is read from the tag Error_NoError.
        /// </summary>
        public string Error_NoError
        {
            get
            {
                return error_NoError;
            }
            set
            {
                if (error_NoError != value)
                {
                    error_NoError = value;
                    OnPropertyChanged("Error_NoError");
                }
            }
        }
     
        private string DG_number;
        /// <summary>
        /// Defaults to "Number" and is read from the tag DG_Number.
        /// </summary>
        public string DG_Number
        {
            get
            {
                return DG_number;
            }
            set
            {
                if (DG_number != value)
                {
                    DG_number = value;
                    OnPropertyChanged("DG_Number");
                }
            }
        }

        private string DG_powermax;
        /// <summary>
        /// Defaults to "Max Power (W)" and is read from the tag DG_PowerMax.
        /// </summary>
        public string DG_PowerMax
        {
            get
            {
                return DG_powermax;
            }
            set
            {
                if (DG_powermax != value)
                {
                    DG_powermax = value;
                    OnPropertyChanged("DG_PowerMax");
                }
            }
        }
      
        private string DG_date;
        /// <summary>
        /// Defaults to "Date". The lookup uses the tag DG_date with a lower-case d, so a tag
        /// spelled DG_Date leaves the caption unchanged.
        /// </summary>
        public string DG_Date
        {
            get
            {
                return DG_date;
            }
            set
            {
                if (DG_date != value)
                {
                    DG_date = value;
                    OnPropertyChanged("DG_Date");
                }
            }
        }
     
        private string DG_gPS;
        /// <summary>
        /// Defaults to "GPS Position" and is read from the tag DG_GPS.
        /// </summary>
        public string DG_GPS
        {
            get
            {
                return DG_gPS;
            }
            set
            {
                if (DG_gPS != value)
                {
                    DG_gPS = value;
                    OnPropertyChanged("DG_GPS");
                }
            }
        }
       
        private string DG_nbPoint;
        /// <summary>
        /// Defaults to "Point Nbr" and is read from the tag DG_NbPoint.
        /// </summary>
        public string DG_NbPoint
        {
            get
            {
                return DG_nbPoint;
            }
            set
            {
                if (DG_nbPoint != value)
                {
                    DG_nbPoint = value;
                    OnPropertyChanged("DG_NbPoint");
                }
            }
        }
     
        private string DG_returnType;
        /// <summary>
        /// Defaults to "Return Mode", the same text as Param_Check_ReturnMode. It is read from the
        /// tag DG_ReturnType.
        /// </summary>
        public string DG_ReturnType
        {
            get
            {
                return DG_returnType;
            }
            set
            {
                if (DG_returnType != value)
                {
                    DG_returnType = value;
                    OnPropertyChanged("DG_ReturnType");
                }
            }
        }
      
        private string DG_temperature;
        /// <summary>
        /// Defaults to "Temperature (°C)" and is read from the tag DG_Temperature.
        /// </summary>
        public string DG_Temperature
        {
            get
            {
                return DG_temperature;
            }
            set
            {
                if (DG_temperature != value)
                {
                    DG_temperature = value;
                    OnPropertyChanged("DG_Temperature");
                }
            }
        }
      
        private string DG_vBatt;
        /// <summary>
        /// Defaults to "VBat (V)" and is read from the tag DG_VBatt.
        /// </summary>
        public string DG_VBatt
        {
            get
            {
                return DG_vBatt;
            }
            set
            {
                if (DG_vBatt != value)
                {
                    DG_vBatt = value;
                    OnPropertyChanged("DG_VBatt");
                }
            }
        }
       
        private string DG_errorype;
        /// <summary>
        /// Defaults to "Error". The lookup uses the tag DG_Errortype, spelled with a t, while the
        /// property and field are spelled DG_Errorype.
        /// </summary>
        public string DG_Errorype
        {
            get
            {
                return DG_errorype;
            }
            set
            {
                if (DG_errorype != value)
                {
                    DG_errorype = value;
                    OnPropertyChanged("DG_Errorype");
                }
            }
        }
       
        private string DG_forceMax;
        /// <summary>
        /// Defaults to "Max Strength" and is read from the tag DG_ForceMax.
        /// </summary>
        public string DG_ForceMax
        {
            get
            {
                return DG_forceMax;
            }
            set
            {
                if (DG_forceMax != value)
                {
                    DG_forceMax = value;
                    OnPropertyChanged("DG_ForceMax");
                }
            }
        }
     
        private string DG_forceMin;
        /// <summary>
        /// Defaults to "Min Strength" and is read from the tag DG_ForceMin.
        /// </summary>
        public string DG_ForceMin
        {
            get
            {
                return DG_forceMin;
            }
            set
            {
                if (DG_forceMin != value)
                {
                    DG_forceMin = value;
                    OnPropertyChanged("DG_ForceMin");
                }
            }
        }
      
        private string DG_intensityMax;
        /// <summary>
        /// Defaults to "Max Current (A)" and is read from the tag DG_IntensityMax.
        /// </summary>
        public string DG_IntensityMax
        {
            get
            {
                return DG_intensityMax;
            }
            set
            {
                if (DG_intensityMax != value)
                {
                    DG_intensityMax = value;
                    OnPropertyChanged("DG_IntensityMax");
                }
            }
        }
     
        private string DG_intensityMin;
        /// <summary>
        /// Defaults to "Min Current (A)" and is read from the tag DG_IntensityMin.
        /// </summary>
        public string DG_IntensityMin
        {
            get
            {
                return DG_intensityMin;
            }
            set
            {
                if (DG_intensityMin != value)
                {
                   DG_intensityMin = value;
                    OnPropertyChanged("DG_IntensityMin");
                }
            }
        }
     
        private string DG_tensionMax;
        /// <summary>
        /// Defaults to "Max VBat (mV)". UpdateLanguageSelect has no lookup for this property, so it
        /// keeps the text set by InitDefaultData whichever language is selected.
        /// </summary>
        public string DG_TensionMax
        {
            get
            {
                return DG_tensionMax;
            }
            set
            {
                if (DG_tensionMax != value)
                {
                    DG_tensionMax = value;
                    OnPropertyChanged("DG_TensionMax");
                }
            }
        }
      
        private string DG_tensionMin;
        /// <summary>
        /// Defaults to "Min Vbat (mV)". Like DG_TensionMax, it has no lookup in
        /// UpdateLanguageSelect and keeps that text in every language.
        /// </summary>
        public string DG_TensionMin
        {
            get
            {
                return DG_tensionMin;
            }
            set
            {
                if (DG_tensionMin != value)
                {
                    DG_tensionMin = value;
                    OnPropertyChanged("DG_TensionMin");
                }
            }
        }
       
        private string DG_filename;
        /// <summary>
        /// Defaults to "File name" and is read from the tag DG_Filename. Its lookup sits among the
        /// general captions rather than with the other DG_ lookups.
        /// </summary>
        public string DG_Filename
        {
            get
            {
                return DG_filename;
            }
            set
            {
                if (DG_filename != value)
                {
                    DG_filename = value;
                    OnPropertyChanged("DG_Filename");
                }
            }
        }
       
        private string CHkit_title;
        /// <summary>
        /// Defaults to "Crimping Curves" and is read from the tag CHkit_Title.
        /// </summary>
        public string CHkit_Title
        {
            get
            {
                return CHkit_title;
            }
            set
            {
                if (CHkit_title != value)
                {
                    CHkit_title = value;
                    OnPropertyChanged("CHkit_Title");
                }
            }
        }
      
        private string CHkit_force;
        /// <summary>
        /// Defaults to "Strength". The lookup uses the tag CHkit_Torque, not CHkit_Force, so a
        /// language file must provide the text under that name.
        /// </summary>
        public string CHkit_Force
        {
            get
            {
                return CHkit_force;
            }
            set
            {
                if (CHkit_force != value)
                {
                    CHkit_force = value;
                    OnPropertyChanged("CHkit_Force");
                }
            }
        }
    
        private string CHkit_intensity;
        /// <summary>
        /// Defaults to "Current" and is read from the tag CHkit_Intensity.
        /// </summary>
        public string CHkit_Intensity
        {
            get
            {
                return CHkit_intensity;
            }
            set
            {
                if (CHkit_intensity != value)
                {
                    CHkit_intensity = value;
                    OnPropertyChanged("CHkit_Intensity");
                }
            }
        }
      
        private string CHkit_tension;
        /// <summary>
        /// Defaults to "VBat" and is read from the tag CHkit_Tension.
        /// </summary>
        public string CHkit_Tension
        {
            get
            {
                return CHkit_tension;
            }
            set
            {
                if (CHkit_tension != value)
                {
                    CHkit_tension = value;
                    OnPropertyChanged("CHkit_Tension");
                }
            }
        }
     
        private string CHkit_powers;
        /// <summary>
        /// Defaults to "Power" and is read from the tag CHkit_Powers.
        /// </summary>
        public string CHkit_Powers
        {
            get
            {
                return CHkit_powers;
            }
            set
            {
                if (CHkit_powers != value)
                {
                    CHkit_powers = value;
                    OnPropertyChanged("CHkit_Powers");
                }
            }
        }
       
        private string CHkit_pbar;
        /// <summary>
        /// Defaults to "Pression(bar)". UpdateLanguageSelect has no lookup for it, so this text
        /// stays in every language.
        /// </summary>
        public string CHkit_PBar
        {
            get
            {
                return CHkit_pbar;
            }
            set
            {
                if (CHkit_pbar != value)
                {
                    CHkit_pbar = value;
                    OnPropertyChanged("CHkit_PBar");
                }
            }
        }
     
        private string CHkit_amplitude;
        /// <summary>
        /// Defaults to "Values" and is read from the tag CHkit_Amplitude.
        /// </summary>
        public string CHkit_Amplitude
        {
            get
            {
                return CHkit_amplitude;
            }
            set
            {
                if (CHkit_amplitude != value)
                {
                    CHkit_amplitude = value;
                    OnPropertyChanged("CHkit_Amplitude");
                }
            }
        }
      
        private string CHkit_time;
        /// <summary>
        /// Defaults to "Time(ms)" and is read from the tag CHkit_Time.
        /// </summary>
        public string CHkit_Time
        {
            get
            {
                return CHkit_time;
            }
            set
            {
                if (CHkit_time != value)
                {
                    CHkit_time = value;
                    OnPropertyChanged("CHkit_Time");
                }
            }
        }

        private string main_Analyse;
        /// <summary>
        /// Defaults to "Display", a word different from the property name, and is read from the tag
        /// Main_Analyse.
        /// </summary>
        public string Main_Analyse
        {
            get
            {
                return main_Analyse;
            }
            set
            {
                if (main_Analyse != value)
                {
                    main_Analyse = value;
                    OnPropertyChanged("Main_Analyse");
                }
            }
        }
      
        private string main_Parameters;
        /// <summary>
        /// Defaults to "Configuration", the same text as Param_Title. It is read from the tag
        /// Main_Parameters.
        /// </summary>
        public string Main_Parameters
        {
            get
            {
                return main_Parameters;
            }
            set
            {
                if (main_Parameters != value)
                {
                    main_Parameters = value;
                    OnPropertyChanged("Main_Parameters");
                }
            }
        }
     
        private string main_SAV;
        /// <summary>
        /// Defaults to "SAV Comment", the same text as SAV_Custumer_TitleSAV, and is read from the
        /// tag Main_SAV.
        /// </summary>
        public string Main_SAV
        {
            get
            {
                return main_SAV;
            }
            set
            {
                if (main_SAV != value)
                {
                    main_SAV = value;
                    OnPropertyChanged("Main_SAV");
                }
            }
        }
     
        private string main_Client;
        /// <summary>
        /// Defaults to "Costumer Comment", the same text as SAV_Custumer_TitleCustumer, and is read
        /// from the tag Main_Client.
        /// </summary>
        public string Main_Client
        {
            get
            {
                return main_Client;
            }
            set
            {
                if (main_Client != value)
                {
                    main_Client = value;
                    OnPropertyChanged("Main_Client");
                }
            }
        }
       
        private string main_Boot;
        /// <summary>
        /// Defaults to "BootLoader" and is read from the tag Main_Boot.
        /// </summary>
        public string Main_Boot
        {
            get
            {
                return main_Boot;
            }
            set
            {
                if (main_Boot != value)
                {
                    main_Boot = value;
                    OnPropertyChanged("Main_Boot");
                }
            }
        }
     
        private string main_Bluetooth;
        /// <summary>
        /// Defaults to "Bluetooth" and is read from the tag Main_Bluetooth.
        /// </summary>
        public string Main_Bluetooth
        {
            get
            {
                return main_Bluetooth;
            }
            set
            {
                if (main_Bluetooth != value)
                {
                    main_Bluetooth = value;
                    OnPropertyChanged("Main_Bluetooth");
                }
            }
        }
     
        private string main_About;
        /// <summary>
        /// Defaults to "About" and is read from the tag Main_About.
        /// </summary>
        public string Main_About
        {
            get
            {
                return main_About;
            }
            set
            {
                if (main_About != value)
                {
                    main_About = value;
                    OnPropertyChanged("Main_About");
                }
            }
        }

        private string cycleMaxTime;
        /// <summary>
        /// Its default is the French text "Durée max. d'un cycle", while the neighbouring defaults
        /// are English. It is read from the tag CycleMaxTime, separately from TimeCycleMax.
        /// </summary>
        public string CycleMaxTime
        {
            get
            {
                return cycleMaxTime;
            }
            set
            {
                if (cycleMaxTime != value)
                {
                    cycleMaxTime = value;
                    OnPropertyChanged("CycleMaxTime");
                }
            }
        }
       
        private string connection_State;
        /// <summary>
        /// Defaults to "Connection Status". It is the first caption UpdateLanguageSelect looks up,
        /// from the tag Connection_State.
        /// </summary>
        public string Connection_State
        {
            get
            {
                return connection_State;
            }
            set
            {
                if (connection_State != value)
                {
                    connection_State = value;
                    OnPropertyChanged("Connection_State");
                }
            }
        }
     
        private string connection_OK;
        /// <summary>
        /// Defaults to "Connected" and is read from the tag Connection_OK.
        /// </summary>
        public string Connection_OK
        {
            get
            {
                return connection_OK;
            }
            set
            {
                if (connection_OK != value)
                {
                    connection_OK = value;
                    OnPropertyChanged("Connection_OK");
                }
            }
        }
      
        private string connection_NOK;
        /// <summary>
        /// Defaults to "Not connected" and is read from the tag Connection_NOK.
        /// </summary>
        public string Connection_NOK
        {
            get
            {
                return connection_NOK;
            }
            set
            {
                if (connection_NOK != value)
                {
                    connection_NOK = value;
                    OnPropertyChanged("Connection_NOK");
                }
            }
        }
      
        private string main_General;
        /// <summary>
        /// Defaults to "Main" and is read from the tag Main_General.
        /// </summary>
        public string Main_General
        {
            get
            {
                return main_General;
            }
            set
            {
                if (main_General != value)
                {
                    main_General = value;
                    OnPropertyChanged("Main_General");
                }
            }
        }
      
        private string main_Language;
        /// <summary>
        /// Defaults to "Set Language" and is read from the tag Main_Language.
        /// </summary>
        public string Main_Language
        {
            get
            {
                return main_Language;
            }
            set
            {
                if (main_Language != value)
                {
                    main_Language=value;
                    OnPropertyChanged("Main_Language");
                }
            }
        }

        private string main_LanguageFr;
        /// <summary>
        /// Defaults to "French". These Main_Language captions are fixed properties. The list of
        /// languages that can actually be chosen comes from Language_InfoList, whose names come
        /// from language.xml rather than from these captions.
        /// </summary>
        public string Main_LanguageFr
        {
            get
            {
                return main_LanguageFr;
            }
            set
            {
                if (main_LanguageFr != value)
                {
                    main_LanguageFr = value;
                    OnPropertyChanged("Main_LanguageFr");
                }
            }
        }
     
        private string main_LanguageEn;
        /// <summary>
        /// Defaults to "English" and is read from the tag Main_LanguageEn.
        /// </summary>
        public string Main_LanguageEn
        {
            get
            {
                return main_LanguageEn;
            }
            set
            {
                if (main_LanguageEn != value)
                {
                    main_LanguageEn = value;
                    OnPropertyChanged("Main_LanguageEn");
                }
            }
        }
      
        private string main_LanguageGr;
        /// <summary>
        /// Defaults to "German" and is read from the tag Main_LanguageGr.
        /// </summary>
        public string Main_LanguageGr
        {
            get
            {
                return main_LanguageGr;
            }
            set
            {
                if (main_LanguageGr != value)
                {
                    main_LanguageGr = value;
                    OnPropertyChanged("Main_LanguageGr");
                }
            }
        }
      
        private string main_LanguageIt;
        /// <summary>
        /// Defaults to "Italian" and is read from the tag Main_LanguageIt.
        /// </summary>
        public string Main_LanguageIt
        {
            get
            {
                return main_LanguageIt;
            }
            set
            {
                if (main_LanguageIt != value)
                {
                    main_LanguageIt = value;
                    OnPropertyChanged("Main_LanguageIt");
                }
            }
        }
      
        private string main_LanguagePo;
        /// <summary>
        /// Defaults to "Portuguese" and is read from the tag Main_LanguagePo.
        /// </summary>
        public string Main_LanguagePo
        {
            get
            {
                return main_LanguagePo;
            }
            set
            {
                if (main_LanguagePo != value)
                {
                    main_LanguagePo = value;
                    OnPropertyChanged("Main_LanguagePo");
                }
            }
        }
      
        private string main_LanguageNl;
        /// <summary>
        /// Defaults to "Dutch" and is read from the tag Main_LanguageNl.
        /// </summary>
        public string Main_LanguageNl
        {
            get
            {
                return main_LanguageNl;
            }
            set
            {
                if (main_LanguageNl != value)
                {
                    main_LanguageNl = value;
                    OnPropertyChanged("Main_LanguageNl");
                }
            }
        }
       
        private string main_LanguagePol;
        /// <summary>
        /// Defaults to "Polish". Unlike the other Main_Language captions, it has no lookup in
        /// UpdateLanguageSelect, so it keeps this text.
        /// </summary>
        public string Main_LanguagePol
        {
            get
            {
                return main_LanguagePol;
            }
            set
            {
                if (main_LanguagePol != value)
                {
                    main_LanguagePol = value;
                    OnPropertyChanged("Main_LanguagePol");
                }
            }
        }
      
        private string main_LanguageAra;
        /// <summary>
        /// Defaults to "Arabic" and is read from the tag Main_LanguageAra.
        /// </summary>
        public string Main_LanguageAra
        {
            get
            {
                return main_LanguageAra;
            }
            set
            {
                if (main_LanguageAra != value)
                {
                    main_LanguageAra = value;
                    OnPropertyChanged("Main_LanguageAra");
                }
            }
        }
     
        private string main_LanguageEs;
        /// <summary>
        /// Defaults to "Spanish" and is read from the tag Main_LanguageEs.
        /// </summary>
        public string Main_LanguageEs
        {
            get
            {
                return main_LanguageEs;
            }
            set
            {
                if (main_LanguageEs != value)
                {
                    main_LanguageEs = value;
                    OnPropertyChanged("Main_LanguageEs");
                }
            }
        }

        private string life;
        /// <summary>
        /// Defaults to "Tool life counter" and is read from the tag Life.
        /// </summary>
        public string Life
        {
            get
            {
                return life;
            }
            set
            {
                if (life != value)
                {
                    life = value;
                    OnPropertyChanged("Life");
                }
            }
        }
     
        private string vieOK;
        /// <summary>
        /// Defaults to "Counter &gt; 1000 : OK". The thresholds exist only inside the caption text,
        /// and this class compares no counter against them.
        /// </summary>
        public string VieOK
        {
            get
            {
                return vieOK;
            }
            set 
            {
                if(vieOK != value)
                {
                    vieOK = value;
                    OnPropertyChanged("VieOK");
                }
            }
        }
      
        private string vieOKHTA;
        /// <summary>
        /// Defaults to "Counter &gt; 500 : OK", the 500-based counterpart of VieOK, and is read
        /// from the tag VieOKHTA.
        /// </summary>
        public string VieOKHTA
        {
            get
            {
                return vieOKHTA;
            }
            set 
            {
                if(vieOKHTA != value)
                {
                    vieOKHTA = value;
                    OnPropertyChanged("VieOKHTA");
                }
            }
        }
     
        private string vieSurv;
        /// <summary>
        /// Defaults to "Counter &lt;= 1000 : Warning". Together with VieOK and VieKO, it describes
        /// three ranges: above 1000, 1 to 1000, and 0 or below.
        /// </summary>
        public string VieSurv
        {
            get
            {
                return vieSurv;
            }
            set 
            {
                if(vieSurv != value)
                {
                    vieSurv = value;
                    OnPropertyChanged("VieSurv");
                }
            }
        }
      
        private string vieSurvHTA;
        /// <summary>
        /// Defaults to "Counter &lt;= 500 : Warning". It is the middle range of the 500-based set,
        /// and is read from the tag VieSurvHTA.
        /// </summary>
        public string VieSurvHTA
        {
            get
            {
                return vieSurvHTA;
            }
            set 
            {
                if(vieSurvHTA != value)
                {
                    vieSurvHTA = value;
                    OnPropertyChanged("VieSurvHTA");
                }
            }
        }
      
        private string vieKO;
        /// <summary>
        /// Defaults to "Counter &lt;= 0 : Sales service return" and is read from the tag VieKO.
        /// </summary>
        public string VieKO
        {
            get
            {
                return vieKO;
            }
            set 
            {
                if(vieKO != value)
                {
                    vieKO = value;
                    OnPropertyChanged("VieKO");
                }
            }
        }
     
        private string vieKOHTA;
        /// <summary>
        /// Defaults to the same text as VieKO but is read from its own tag VieKOHTA, so the two can
        /// differ once translated.
        /// </summary>
        public string VieKOHTA
        {
            get
            {
                return vieKOHTA;
            }
            set 
            {
                if(vieKOHTA != value)
                {
                    vieKOHTA = value;
                    OnPropertyChanged("VieKOHTA");
                }
            }
        }
     
        // *********Parameters XML ***********************   Liste of tags
      
        private string param_Check_GoWaitDelay;
        /// <summary>
        /// Defaults to "Go Wait Delay" and is read from the tag Param_Check_GoWaitDelay.
        /// </summary>
        public string Param_Check_GoWaitDelay
        {
            get
            {
                return param_Check_GoWaitDelay;
            }
            set
            {
                if (param_Check_GoWaitDelay != value)
                {
                    param_Check_GoWaitDelay = value;
                    OnPropertyChanged("Param_Check_GoWaitDelay");
                }
            }
        }
       
        private string param_Check_MotorWaitDelay;
        /// <summary>
        /// Defaults to "Return Wait Delay", a different wording from the property name, and is read
        /// from the tag Param_Check_MotorWaitDelay.
        /// </summary>
        public string Param_Check_MotorWaitDelay
        {
            get
            {
                return param_Check_MotorWaitDelay;
            }
            set
            {
                if (param_Check_MotorWaitDelay != value)
                {
                    param_Check_MotorWaitDelay = value;
                    OnPropertyChanged("Param_Check_MotorWaitDelay");
                }
            }
        }
      
        private string param_Check_MotorTimePWM;
        /// <summary>
        /// Defaults to "Return ON Time" and is read from the tag Param_Check_MotorTimePWM.
        /// </summary>
        public string Param_Check_MotorTimePWM
        {
            get
            {
                return param_Check_MotorTimePWM;
            }
            set
            {
                if (param_Check_MotorTimePWM != value)
                {
                    param_Check_MotorTimePWM = value;
                    OnPropertyChanged("Param_Check_MotorTimePWM");
                }
            }
        }
    
        private string param_Check_CrimpImax;
        /// <summary>
        /// Defaults to "Max Go Current" and is read from the tag Param_Check_CrimpImax.
        /// </summary>
        public string Param_Check_CrimpImax
        {
            get
            {
                return param_Check_CrimpImax;
            }
            set
            {
                if (param_Check_CrimpImax != value)
                {
                    param_Check_CrimpImax = value;
                    OnPropertyChanged("Param_Check_CrimpImax");
                }
            }
        }
     
        private string param_Check_ReturnMode;
        /// <summary>
        /// Defaults to "Return Mode" and is read from the tag Param_Check_ReturnMode.
        /// </summary>
        public string Param_Check_ReturnMode
        {
            get
            {
                return param_Check_ReturnMode;
            }
            set
            {
                if (param_Check_ReturnMode != value)
                {
                    param_Check_ReturnMode = value;
                    OnPropertyChanged("Param_Check_ReturnMode");
                }
            }
        }
     
        private string param_Check_ReturnTime;
        /// <summary>
        /// InitDefaultData gives this property no value, so it starts as null. UpdateLanguageSelect
        /// passes that null to lookingHeaderXML as the fallback, so it stays null unless the
        /// language file has a Param_Check_ReturnTime tag with a Header.
        /// </summary>
        public string Param_Check_ReturnTime
        {
            get
            {
                return param_Check_ReturnTime;
            }
            set
            {
                if (param_Check_ReturnTime != value)
                {
                    param_Check_ReturnTime = value;
                    OnPropertyChanged("Param_Check_ReturnTime");
                }
            }
        }
      
        private string param_Type_Device;
        /// <summary>
        /// Defaults to "Type Device" and is read from the tag Param_Type_Device.
        /// </summary>
        public string Param_Type_Device
        {
            get
            {
                return param_Type_Device;
            }
            set
            {
                if (param_Type_Device != value)
                {
                    param_Type_Device = value;
                    OnPropertyChanged("Param_Type_Device");
                }
            }
        }
      
        private string param_Detect_Mode;
        /// <summary>
        /// Defaults to "Detection Mode" and is read from the tag Param_Detect_Mode.
        /// </summary>
        public string Param_Detect_Mode
        {
            get
            {
                return param_Detect_Mode;
            }
            set
            {
                if (param_Detect_Mode != value)
                {
                    param_Detect_Mode = value;
                    OnPropertyChanged("Param_Detect_Mode");
                }
            }
        }
      
        private string param_Check_TypeBoard;
        /// <summary>
        /// Defaults to "Type Board" and is read from the tag Param_Check_TypeBoard.
        /// </summary>
        public string Param_Check_TypeBoard
        {
            get
            {
                return param_Check_TypeBoard;
            }
            set
            {
                if (param_Check_TypeBoard != value)
                {
                    param_Check_TypeBoard = value;
                    OnPropertyChanged("Param_Check_TypeBoard");
                }
            }
        }
      
        private string param_Check_CounterSAV;
        /// <summary>
        /// Defaults to "SAV Counter" and is read from the tag Param_Check_CounterSAV.
        /// </summary>
        public string Param_Check_CounterSAV
        {
            get
            {
                return param_Check_CounterSAV;
            }
            set
            {
                if (param_Check_CounterSAV != value)
                {
                    param_Check_CounterSAV = value;
                    OnPropertyChanged("Param_Check_CounterSAV");
                }
            }
        }
     
        private string param_Check_BeginDate;
        /// <summary>
        /// Defaults to "Start" and is read from the tag Param_Check_BeginDate.
        /// </summary>
        public string Param_Check_BeginDate
        {
            get
            {
                return param_Check_BeginDate;
            }
            set
            {
                if (param_Check_BeginDate != value)
                {
                    param_Check_BeginDate = value;
                    OnPropertyChanged("Param_Check_BeginDate");
                }
            }
        }
     
        private string param_Check_SerialNumber;
        /// <summary>
        /// Defaults to "Serial Number" and is read from the tag Param_Check_SerialNumber.
        /// </summary>
        public string Param_Check_SerialNumber
        {
            get
            {
                return param_Check_SerialNumber;
            }
            set
            {
                if (param_Check_SerialNumber != value)
                {
                    param_Check_SerialNumber = value;
                    OnPropertyChanged("Param_Check_SerialNumber");
                }
            }
        }
      
        private string param_Check_ResetFileCrimp;
        /// <summary>
        /// Defaults to "Crimp Data" and is read from the tag Param_Check_ResetFileCrimp.
        /// </summary>
        public string Param_Check_ResetFileCrimp
        {
            get
            {
                return param_Check_ResetFileCrimp;
            }
            set
            {
                if (param_Check_ResetFileCrimp != value)
                {
                    param_Check_ResetFileCrimp = value;
                    OnPropertyChanged("Param_Check_ResetFileCrimp");
                }
            }
        }
      
        private string param_Check_ResetUsingTime;
        /// <summary>
        /// Defaults to "Using Time" and is read from the tag Param_Check_ResetUsingTime.
        /// </summary>
        public string Param_Check_ResetUsingTime
        {
            get
            {
                return param_Check_ResetUsingTime;
            }
            set
            {
                if (param_Check_ResetUsingTime != value)
                {
                    param_Check_ResetUsingTime = value;
                    OnPropertyChanged("Param_Check_ResetUsingTime");
                }
            }
        }
      
        private string param_Check_ResetErrorCounter;
        /// <summary>
        /// Defaults to "Error Counter" and is read from the tag Param_Check_ResetErrorCounter.
        /// </summary>
        public string Param_Check_ResetErrorCounter
        {
            get
            {
                return param_Check_ResetErrorCounter;
            }
            set
            {
                if (param_Check_ResetErrorCounter != value)
                {
                    param_Check_ResetErrorCounter = value;
                    OnPropertyChanged("Param_Check_ResetErrorCounter");
                }
            }
        }
       
        private string param_Check_ResetLastMessage;
        /// <summary>
        /// Defaults to "Last Error" and is read from the tag Param_Check_ResetLastMessage.
        /// </summary>
        public string Param_Check_ResetLastMessage
        {
            get
            {
                return param_Check_ResetLastMessage;
            }
            set
            {
                if (param_Check_ResetLastMessage != value)
                {
                    param_Check_ResetLastMessage = value;
                    OnPropertyChanged("Param_Check_ResetLastMessage");
                }
            }
        }
      
        private string param_Title;
        /// <summary>
        /// Defaults to "Configuration" and is read from the tag Param_Title.
        /// </summary>
        public string Param_Title
        {
            get
            {
                return param_Title;
            }
            set
            {
                if (param_Title != value)
                {
                    param_Title = value;
                    OnPropertyChanged("Param_Title");
                }
            }
        }
       
        private string param_Title_Intensity;
        /// <summary>
        /// Defaults to "Data" and is read from the tag Param_Title_Intensity.
        /// </summary>
        public string Param_Title_Intensity
        {
            get
            {
                return param_Title_Intensity;
            }
            set
            {
                if (param_Title_Intensity != value)
                {
                    param_Title_Intensity = value;
                    OnPropertyChanged("Param_Title_Intensity");
                }
            }
        }
       
        private string param_Title_Info_SAV;
        /// <summary>
        /// Defaults to "SAV" and is read from the tag Param_Title_Info_SAV.
        /// </summary>
        public string Param_Title_Info_SAV
        {
            get
            {
                return param_Title_Info_SAV;
            }
            set
            {
                if (param_Title_Info_SAV != value)
                {
                    param_Title_Info_SAV = value;
                    OnPropertyChanged("Param_Title_Info_SAV");
                }
            }
        }
      
        private string param_Title_Info_Config;
        /// <summary>
        /// Defaults to "Security parameters" and is read from the tag Param_Title_Info_Config.
        /// </summary>
        public string Param_Title_Info_Config
        {
            get
            {
                return param_Title_Info_Config;
            }
            set
            {
                if (param_Title_Info_Config != value)
                {
                    param_Title_Info_Config = value;
                    OnPropertyChanged("Param_Title_Info_Config");
                }
            }
        }
      
        private string param_Title_Time_Value;
        /// <summary>
        /// Defaults to "Times" and is read from the tag Param_Title_Time_Value.
        /// </summary>
        public string Param_Title_Time_Value
        {
            get
            {
                return param_Title_Time_Value;
            }
            set
            {
                if (param_Title_Time_Value != value)
                {
                    param_Title_Time_Value = value;
                    OnPropertyChanged("Param_Title_Time_Value");
                }
            }
        }
     
        private string param_Title_Operation;
        /// <summary>
        /// Defaults to "Action" and is read from the tag Param_Title_Operation.
        /// </summary>
        public string Param_Title_Operation
        {
            get
            {
                return param_Title_Operation;
            }
            set
            {
                if (param_Title_Operation != value)
                {
                    param_Title_Operation = value;
                    OnPropertyChanged("Param_Title_Operation");
                }
            }
        }
      
        private string param_Title_Operation_Reset;
        /// <summary>
        /// Defaults to "Reset" and is read from the tag Param_Title_Operation_Reset.
        /// </summary>
        public string Param_Title_Operation_Reset
        {
            get
            {
                return param_Title_Operation_Reset;
            }
            set
            {
                if (param_Title_Operation_Reset != value)
                {
                    param_Title_Operation_Reset = value;
                    OnPropertyChanged("Param_Title_Operation_Reset");
                }
            }
        }
     
        private string param_Title_Thres_Config;

        /// <summary>
        /// Defaults to "Threshold parameters" and is read from the tag Param_Title_Thres_Config.
        /// </summary>
        public string Param_Title_Thres_Config
        {
            get
            {
                return param_Title_Thres_Config;
            }
            set
            {
                if (param_Title_Thres_Config != value)
                {
                    param_Title_Thres_Config = value;
                    OnPropertyChanged("Param_Title_Thres_Config");
                }
            }
        }
      
        private string param_Title_Misc_Config;
        /// <summary>
        /// Defaults to "Misc parameters" and is read from the tag Param_Title_Misc_Config.
        /// </summary>
        public string Param_Title_Misc_Config
        {
            get
            {
                return param_Title_Misc_Config;
            }
            set
            {
                if (param_Title_Misc_Config != value)
                {
                    param_Title_Misc_Config = value;
                    OnPropertyChanged("Param_Title_Misc_Config");
                }
            }
        }
      
        private string param_Bt_Reset;
        /// <summary>
        /// Defaults to "Reset" and is read from the tag Param_Bt_Reset.
        /// </summary>
        public string Param_Bt_Reset
        {
            get
            {
                return param_Bt_Reset;
            }
            set
            {
                if (param_Bt_Reset != value)
                {
                    param_Bt_Reset = value;
                    OnPropertyChanged("Param_Bt_Reset");
                }
            }
        }
      
        private string param_Bt_Read;
        /// <summary>
        /// Defaults to "Read " with a trailing space, whereas SAV_Custumer_BTload defaults to
        /// "Read" without one.
        /// </summary>
        public string Param_Bt_Read
        {
            get
            {
                return param_Bt_Read;
            }
            set
            {
                if (param_Bt_Read != value)
                {
                    param_Bt_Read = value;
                    OnPropertyChanged("Param_Bt_Read");
                }
            }
        }
      
        private string param_Bt_Update;
        /// <summary>
        /// Defaults to "Update" and is read from the tag Param_Bt_Update.
        /// </summary>
        public string Param_Bt_Update
        {
            get
            {
                return param_Bt_Update;
            }
            set
            {
                if (param_Bt_Update != value)
                {
                    param_Bt_Update = value;
                    OnPropertyChanged("Param_Bt_Update");
                }
            }
        }
      
        private string param_Bt_LoadFileConfig;
        /// <summary>
        /// Defaults to "Load", the same text as Boot_ButtoLoad, and is read from the tag
        /// Param_Bt_LoadFileConfig.
        /// </summary>
        public string Param_Bt_LoadFileConfig
        {
            get
            {
                return param_Bt_LoadFileConfig;
            }
            set
            {
                if (param_Bt_LoadFileConfig != value)
                {
                    param_Bt_LoadFileConfig = value;
                    OnPropertyChanged("Param_Bt_LoadFileConfig");
                }
            }
        }
     
        private string param_Bt_SaveFileConfig;
        /// <summary>
        /// Defaults to "Save" and is read from the tag Param_Bt_SaveFileConfig.
        /// </summary>
        public string Param_Bt_SaveFileConfig
        {
            get
            {
                return param_Bt_SaveFileConfig;
            }
            set
            {
                if (param_Bt_SaveFileConfig != value)
                {
                    param_Bt_SaveFileConfig = value;
                    OnPropertyChanged("Param_Bt_SaveFileConfig");
                }
            }
        }
      
        private string pmini;
        /// <summary>
        /// Defaults to "Pmini (W)" and is read from the tag Pmini.
        /// </summary>
        public string Pmini
        {
            get
            {
                return pmini;
            }
            set
            {
                if (pmini != value)
                {
                    pmini = value;
                    OnPropertyChanged("Pmini");
                }
            }
        }
      
        private string perr;
        /// <summary>
        /// Defaults to "Perr (W)" and is read from the tag Perr.
        /// </summary>
        public string Perr
        {
            get
            {
                return perr;
            }
            set
            {
                if (perr != value)
                {
                    perr = value;
                    OnPropertyChanged("Perr");
                }
            }
        }
      
        private string pdecl;
        /// <summary>
        /// Defaults to "Pthres (W)", a different label from the property name, but it is still read
        /// from the tag Pdecl.
        /// </summary>
        public string Pdecl
        {
            get
            {
                return pdecl;
            }
            set
            {
                if (pdecl != value)
                {
                    pdecl = value;
                    OnPropertyChanged("Pdecl");
                }
            }
        }
      
        private string parret;
        /// <summary>
        /// Defaults to "Pstop (W)" and is read from the tag Parret.
        /// </summary>
        public string Parret
        {
            get
            {
                return parret;
            }
            set
            {
                if (parret != value)
                {
                    parret = value;
                    OnPropertyChanged("Parret");
                }
            }
        }
      
        private string urech;
        /// <summary>
        /// Defaults to "Uload (mV)" and is read from the tag Urech.
        /// </summary>
        public string Urech
        {
            get
            {
                return urech;
            }
            set
            {
                if (urech != value)
                {
                    urech = value;
                    OnPropertyChanged("Urech");
                }
            }
        }
     
        private string umini;
        /// <summary>
        /// Defaults to "Umini (mV)" and is read from the tag Umini.
        /// </summary>
        public string Umini
        {
            get
            {
                return umini;
            }
            set
            {
                if (umini != value)
                {
                    umini = value;
                    OnPropertyChanged("Umini");
                }
            }
        }
     
        private string strdecl;
        /// <summary>
        /// Defaults to "STRthres (Bar)" and is read from the tag STRdecl.
        /// </summary>
        public string STRdecl
        {
            get
            {
                return strdecl;
            }
            set
            {
                if (strdecl != value)
                {
                    strdecl = value;
                    OnPropertyChanged("STRdecl");
                }
            }
        }
     
        private string strarret;
        /// <summary>
        /// Defaults to "STRstop (Bar)" and is read from the tag STRarret.
        /// </summary>
        public string STRarret
        {
            get
            {
                return strarret;
            }
            set
            {
                if (strarret != value)
                {
                    strarret = value;
                    OnPropertyChanged("STRarret");
                }
            }
        }
      
        private string strmini;
        /// <summary>
        /// Defaults to "STRmini (Bar)" and is read from the tag STRmini.
        /// </summary>
        public string STRmini
        {
            get
            {
                return strmini;
            }
            set
            {
                if (strmini != value)
                {
                    strmini = value;
                    OnPropertyChanged("STRmini");
                }
            }
        }
      
        private string strerreur;
        /// <summary>
        /// Defaults to "STRerreur (Bar)" and is read from the tag STRerreur.
        /// </summary>
        public string STRerreur
        {
            get
            {
                return strerreur;
            }
            set
            {
                if (strerreur != value)
                {
                    strerreur = value;
                    OnPropertyChanged("STRerreur");
                }
            }
        }
      
        private string diagcounter;
        /// <summary>
        /// Its default is the French text "Compteur diag". It is read from the tag Diagcounter.
        /// </summary>
        public string Diagcounter
        {
            get
            {
                return diagcounter;
            }
            set
            {
                if(diagcounter != value)
                {
                    diagcounter=value;
                    OnPropertyChanged("Diagcounter");
                }
            }
        }
     
        private string sAV_Custumer_BTsave;
        /// <summary>
        /// Defaults to "Add", not a word matching the property name, and is read from the tag
        /// SAV_Custumer_BTsave.
        /// </summary>
        public string SAV_Custumer_BTsave
        {
            get
            {
                return sAV_Custumer_BTsave;
            }
            set
            {
                if (sAV_Custumer_BTsave != value)
                {
                    sAV_Custumer_BTsave = value;
                    OnPropertyChanged("SAV_Custumer_BTsave");
                }
            }
        }
      
        private string sAV_Custumer_BTload;
        /// <summary>
        /// Defaults to "Read" and is read from the tag SAV_Custumer_BTload.
        /// </summary>
        public string SAV_Custumer_BTload
        {
            get
            {
                return sAV_Custumer_BTload;
            }
            set
            {
                if (sAV_Custumer_BTload != value)
                {
                    sAV_Custumer_BTload = value;
                    OnPropertyChanged("SAV_Custumer_BTload");
                }
            }
        }
      
        private string sAV_Custumer_TitleSAV;
        /// <summary>
        /// Defaults to "SAV Comment" and is read from the tag SAV_Custumer_TitleSAV.
        /// </summary>
        public string SAV_Custumer_TitleSAV
        {
            get
            {
                return sAV_Custumer_TitleSAV;
            }
            set
            {
                if (sAV_Custumer_TitleSAV != value)
                {
                    sAV_Custumer_TitleSAV = value;
                    OnPropertyChanged("SAV_Custumer_TitleSAV");
                }
            }
        }
      
        private string sAV_Custumer_TitleCustumer;
        /// <summary>
        /// Defaults to "Costumer Comment" and is read from the tag SAV_Custumer_TitleCustumer.
        /// </summary>
        public string SAV_Custumer_TitleCustumer
        {
            get
            {
                return sAV_Custumer_TitleCustumer;
            }
            set
            {
                if (sAV_Custumer_TitleCustumer != value)
                {
                    sAV_Custumer_TitleCustumer = value;
                    OnPropertyChanged("SAV_Custumer_TitleCustumer");
                }
            }
        }
     
        private string sAV_Custumer_BTdelete;
        /// <summary>
        /// Defaults to "Reset Comment" and is read from the tag SAV_Custumer_BTdelete.
        /// </summary>
        public string SAV_Custumer_BTdelete
        {
            get
            {
                return sAV_Custumer_BTdelete;
            }
            set
            {
                if (sAV_Custumer_BTdelete != value)
                {
                    sAV_Custumer_BTdelete = value;
                    OnPropertyChanged("SAV_Custumer_BTdelete");
                }
            }
        }

        private string Boot_textdefault;
        /// <summary>
        /// Defaults to "File Path..." and is read from the tag Boot_Textdefault.
        /// </summary>
        public string Boot_Textdefault
        {
            get
            {
                return Boot_textdefault;
            }
            set
            {
                if (Boot_textdefault != value)
                {
                    Boot_textdefault = value;
                    OnPropertyChanged("Boot_Textdefault");
                }
            }
        }
      
        private string Boot_buttoOpenDialog;
        /// <summary>
        /// Defaults to "Open" and is read from the tag Boot_ButtoOpenDialog.
        /// </summary>
        public string Boot_ButtoOpenDialog
        {
            get
            {
                return Boot_buttoOpenDialog;
            }
            set
            {
                if (Boot_buttoOpenDialog != value)
                {
                    Boot_buttoOpenDialog = value;
                    OnPropertyChanged("Boot_ButtoOpenDialog");
                }
            }
        }
     
        private string Boot_buttoLoad;
        /// <summary>
        /// Defaults to "Load" and is read from the tag Boot_ButtoLoad.
        /// </summary>
        public string Boot_ButtoLoad
        {
            get
            {
                return Boot_buttoLoad;
            }
            set
            {
                if (Boot_buttoLoad != value)
                {
                    Boot_buttoLoad = value;
                    OnPropertyChanged("Boot_ButtoLoad");
                }
            }
        }
     
        private string Boot_lebelAdress;
        /// <summary>
        /// Defaults to "Adress:" and is read from the tag Boot_LebelAdress.
        /// </summary>
        public string Boot_LebelAdress
        {
            get
            {
                return Boot_lebelAdress;
            }
            set
            {
                if (Boot_lebelAdress != value)
                {
                    Boot_lebelAdress = value;
                    OnPropertyChanged("Boot_LebelAdress");
                }
            }
        }
      
        private string Boot_lebelPourcentage;
        /// <summary>
        /// Defaults to "Progress:" and is read from the tag Boot_LebelPourcentage.
        /// </summary>
        public string Boot_LebelPourcentage
        {
            get
            {
                return Boot_lebelPourcentage;
            }
            set
            {
                if (Boot_lebelPourcentage != value)
                {
                    Boot_lebelPourcentage = value;
                    OnPropertyChanged("Boot_LebelPourcentage");
                }
            }
        }
      
        private string bluetooth_BtSearch;
        /// <summary>
        /// Defaults to "Search device" and is read from the tag Bluetooth_BtSearch. It is the last
        /// lookup in UpdateLanguageSelect.
        /// </summary>
        public string Bluetooth_BtSearch
        {
            get
            {
                return bluetooth_BtSearch;
            }
            set
            {
                if (bluetooth_BtSearch != value)
                {
                    bluetooth_BtSearch = value;
                    OnPropertyChanged("Bluetooth_BtSearch");
                }
            }
        }
      
        private string bluetooth_MsgHelp;
        /// <summary>
        /// Defaults to "Select device and double Click de connect" and is read from the tag
        /// Bluetooth_MsgHelp.
        /// </summary>
        public string Bluetooth_MsgHelp
        {
            get
            {
                return bluetooth_MsgHelp;
            }
            set
            {
                if (bluetooth_MsgHelp != value)
                {
                    bluetooth_MsgHelp = value;
                    OnPropertyChanged("Bluetooth_MsgHelp");
                }
            }
        }


        //*************************   Constructor ***********************
        public LoadLanguage()
        {
            // The defaults must be in place first. UpdateLanguageSelect passes each current value
            // to lookingHeaderXML as the fallback, so any tag missing from the file keeps these
            // defaults, not null.
            InitDefaultData();
            // ExecutablePath is the full path of the running program, and GetDirectoryName strips
            // the file name. Both language.xml and the language files are therefore looked up
            // beside the executable, not in the working directory.
            str_path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // For example, a folder C:\App gives C:\App\language.xml. The separator is added by
            // hand, so it is a backslash even if the folder path already ends in one.
            FileNameXLM_LanguageInfo = str_path + "\\" + "language.xml";
            // A false result leaves the English defaults from InitDefaultData in place. That
            // happens when language.xml cannot be loaded, or when no ItemLanguage matches the
            // selected ID.
            if(ReadFileName_LanguageInfo() == true)
            {
                // Runs only after ReadFileName_LanguageInfo has set name_FileXLM, because
                // UpdateLanguageSelect loads that path and does nothing when it is empty.
                UpdateLanguageSelect();
            }
          
        }

        //*********************************************************

        public void changeLanguage(UInt32 ID_language)
        {
            // Persists the choice first, because ReadFileName_LanguageInfo takes the selected ID
            // from the file and not from the argument. If the file is not updated, the re-read
            // below selects the previous language again.
            updateFileXLM_Language(FileNameXLM_LanguageInfo,ID_language);
            // The re-read rebuilds Language_InfoList and sets ID_Language, name_FileXLM,
            // Selected_Language and Name_Language for the new ID.
            if (ReadFileName_LanguageInfo() == true)
            {
                // Each lookup falls back to the caption's current value. A tag missing from the
                // new language file therefore keeps the text of the language loaded before, not
                // the default.
                UpdateLanguageSelect();
            }
            else
            {
                // Restores every caption to its built-in English text by going through the
                // setters, so bound views are notified of the reset.
                InitDefaultData();
            }
        }
        //***************************************************

        public void UpdateLanguageMain()
        {
            // Main part
            Main_Analyse = main_Analyse;
            Main_Parameters = main_Parameters;
            Main_SAV =  main_SAV;
            Main_Client = main_Client;
            Main_Boot = main_Boot;
            Main_Bluetooth = main_Bluetooth;
            Main_About = Main_About;
        }
        //**********************  Init the variable with the Default value
        public void InitDefaultData()
        {

            //***************** Language part
            Tool_Identification = "Tool Identification";
            // Every assignment goes through its property setter, so calling this method again, as
            // changeLanguage does when a read fails, notifies bound views of each caption that
            // differs from its default.
            Crimping_tool = "Crimp tool";
            Type = "Type";
            Serial_Number = "Serial Number";
            Firmwar = "Firmware";
            Temperature = "Temperature";
            Vbatt = "VBat (V)";
            Warranty_Information = "Warranty Informations";
            Beginning = "Start";
            Using_time = "Using time (s)";
            Nbr_Cycles = "Nbr Cycles";
            Counter_SAV = "SAV Counter";
            Synchronisation = "Sync";
            PC_Date = "PC Date";
            Tool_Date = "Tool Date";
            Errors = "Errors";
            Counter_Errors = "Errors Counter";
            Last_error = "Last error";
            Power = "Power";
            Force = "Strength";
            TimeCycleMax = "Max Time Cycle (s)";
            TimeToStopCrimp = "Time To Stop Crimp Cycle (s)";
            TemperatureMax = "Max T°";
            GPS = "GPS data";
            ReturnIMax = "Max return Current";
            // Unlike the neighbouring English defaults, this default is French.
            // UpdateLanguageSelect replaces it from the CycleMaxTime tag when a language file has
            // one.
            CycleMaxTime = "Durée max. d'un cycle";
            //---------------------------------------------
            Filtres = "Filters";
            By_date = "By date";
            By_Error = "By Error";
            By_value = "By value";
            Update = "Connect";
            Port = "Port";
            Select = "Reset ";
            Deselect = "Disconnect ";
            Apply_filtre = "Apply";
            Discard_filtre = "Reset";
            Save_CrimpFileXML = "Save";
            Save_CurveToPdf = "Save Curve";
            Reload_Data = "Reload";
            Open_CrimpFileXML = "Open";
            Wait_Data = "Wait Data";
            Error_First = "First";
            Error_Force = "Strength";
            Error_CycleTime = "cycle time";
            Error_Temperature = "Temperature";
            Error_PowerOrange = "Power orange";
            Error_ForceOrange = "Force orange";
            Error_Sensor = "Sensor";
            Error_SDcard = "SD card";
            Error_GPS = "GPS";
            Error_CNT_SavNULL = "NULL SAV Counter";
            Error_CNT_SavLOW = "SAV Counter low";
            Error_NoError = "No error";
            DG_Number = "Number";
            DG_Date = "Date";
            DG_GPS = "GPS Position";
            DG_NbPoint = "Point Nbr";
            DG_ReturnType = "Return Mode";
            DG_Temperature = "Temperature (°C)";
            DG_VBatt = "VBat (V)";
            DG_Errorype = "Error";
            DG_ForceMax = "Max Strength";
            DG_ForceMin = "Min Strength";
            DG_IntensityMax = "Max Current (A)";
            DG_IntensityMin = "Min Current (A)";
            DG_PowerMax = "Max Power (W)";
            DG_TensionMax = "Max VBat (mV)";
            DG_TensionMin = "Min Vbat (mV)";
            DG_Filename = "File name";
            CHkit_Title = "Crimping Curves";
            CHkit_Force = "Strength";
            CHkit_Intensity = "Current";
            CHkit_Tension = "VBat";
            CHkit_Powers = "Power";
            CHkit_Amplitude = "Values";
            CHkit_Time = "Time(ms)";
            CHkit_PBar = "Pression(bar)";
            Main_General = "Main";
            Main_Analyse = "Display";
            Main_Parameters = "Configuration";
            Main_SAV = "SAV Comment";
            Main_Client = "Costumer Comment";
            Main_Boot = "BootLoader";
            Main_Bluetooth = "Bluetooth";
            Main_About = "About";
            Main_Language = "Set Language";
            Main_LanguageFr = "French";
            Main_LanguageEn = "English";
            Main_LanguageEs = "Spanish";
            Main_LanguageAra = "Arabic";
            Main_LanguageGr = "German";
            Main_LanguageIt = "Italian";
            Main_LanguageNl = "Dutch";
            Main_LanguagePo = "Portuguese";
            Main_LanguagePol = "Polish";
            Connection_State = "Connection Status";
            // The six Vie captions and Life belong together. The HTA variants quote a 500
            // threshold and the plain ones a 1000 threshold, but the numbers are only display
            // text.
            VieKOHTA = "Counter <= 0 : Sales service return";
            VieOKHTA = "Counter > 500 : OK";
            VieSurvHTA = "Counter <= 500 : Warning";
            VieKO = "Counter <= 0 : Sales service return";
            VieOK = "Counter > 1000 : OK";
            VieSurv = "Counter <= 1000 : Warning";
            Life = "Tool life counter";
            Connection_OK = "Connected";
            Connection_NOK = "Not connected";
            
            // *********Parameters XML ***********************
          
            Param_Check_GoWaitDelay = "Go Wait Delay";
            // Param_Check_ReturnTime is not assigned anywhere in this method, so it keeps whatever
            // value it already had.
            Param_Check_MotorWaitDelay = "Return Wait Delay";
            Param_Check_MotorTimePWM = "Return ON Time";
            Param_Check_CrimpImax = "Max Go Current";
            Param_Check_ReturnMode = "Return Mode";
            Param_Type_Device = "Type Device";
            Param_Detect_Mode = "Detection Mode";
            Param_Check_TypeBoard = "Type Board";
            Param_Check_CounterSAV = "SAV Counter";
            Param_Check_BeginDate = "Start";
            Param_Check_SerialNumber = "Serial Number";
            Param_Check_ResetFileCrimp = "Crimp Data";
            Param_Check_ResetUsingTime = "Using Time";
            Param_Check_ResetErrorCounter = "Error Counter";
            Param_Check_ResetLastMessage = "Last Error";
            Param_Title = "Configuration";
            Param_Title_Intensity = "Data";
            Param_Title_Info_SAV = "SAV";
            Param_Title_Info_Config = "Security parameters";
            Param_Title_Time_Value = "Times";
            Param_Title_Operation = "Action";
            Param_Title_Operation_Reset = "Reset";
            Param_Title_Thres_Config = "Threshold parameters";
            Param_Title_Misc_Config = "Misc parameters";
            Param_Bt_Reset = "Reset";
            Param_Bt_Read = "Read ";
            Param_Bt_Update = "Update";
            Param_Bt_LoadFileConfig = "Load";
            Param_Bt_SaveFileConfig = "Save";
            //----------------------------------------------------
            Pmini = "Pmini (W)";
            Perr = "Perr (W)";
            Pdecl = "Pthres (W)";
            Parret = "Pstop (W)";
            Urech = "Uload (mV)";
            Umini = "Umini (mV)";
            // Like CycleMaxTime above, Diagcounter has a French default in an otherwise English
            // list.
            Diagcounter = "Compteur diag";
            STRdecl = "STRthres (Bar)";
            STRarret = "STRstop (Bar)";
            STRmini = "STRmini (Bar)";
            STRerreur = "STRerreur (Bar)";
            //----------------------------------------------------
             SAV_Custumer_BTload = "Read";
            // SAV_Custumer_BTload, assigned just above, has the default "Read"; "Add" here labels
            // the save action.
            SAV_Custumer_BTsave = "Add";
            SAV_Custumer_TitleCustumer = "Costumer Comment";
            SAV_Custumer_TitleSAV = "SAV Comment";
            SAV_Custumer_BTdelete = "Reset Comment";
            //-----------------------------------------------------
            Boot_Textdefault = "File Path...";
            Boot_ButtoOpenDialog = "Open";
            Boot_ButtoLoad = "Load";
            Boot_LebelAdress = "Adress:";
            Boot_LebelPourcentage = "Progress:";
            //-----------------------------------------------------
            Bluetooth_MsgHelp = "Select device and double Click de connect";
            // Main_LanguagePol, CHkit_PBar, DG_TensionMax and DG_TensionMin get their text only
            // here, because UpdateLanguageSelect has no lookup for them.
            Bluetooth_BtSearch = "Search device";
          
        }

        //**********************************  Language Part ****************************

        /// <summary>
        /// Update the language 
        /// </summary>
        public void UpdateLanguageSelect()
        {
            // Tracks whether Load threw, so the parsing below runs only when the document loaded.
            bool isError = false; 
            XmlDocument xlmDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the language
            // file refers to.
            xlmDoc.XmlResolver = null;
            

            //    Language general part
            if (name_FileXLM != "")
            {
                // name_FileXLM is empty until ReadFileName_LanguageInfo matches an ItemLanguage.
                // Until then this method leaves every caption untouched.
                try
                {
                    // Parses the whole language file into memory. A missing file or malformed XML
                    // throws, and the catch below turns that into isError.
                    xlmDoc.Load(name_FileXLM);
                    isError = false;
                }
                catch (Exception e)
                {
                    // The exception is swallowed. The captions keep their current text and the
                    // caller gets no signal that the file failed to load.
                    isError = true;
                }
                if (isError == false)
                {
                    // GetElementsByTagName searches the whole document, so the single language
                    // element may sit at any depth.
                    XmlNodeList nodeListLanguage = xlmDoc.GetElementsByTagName("language");
                    // Exactly one language element is required. If the file has none or several,
                    // no caption is changed, even when individual tags are present.
                    if (nodeListLanguage.Count == 1)
                    {
                         // Each lookup passes the caption's current value as the fallback, then
                         // assigns the result back through the setter. A missing tag or Header
                         // attribute therefore keeps the text, and an unchanged text raises no
                         // notification.
                         Connection_State = lookingHeaderXML(xlmDoc, "Connection_State", Connection_State);
                        Connection_OK = lookingHeaderXML(xlmDoc, "Connection_OK", Connection_OK);
                        Connection_NOK = lookingHeaderXML(xlmDoc, "Connection_NOK", Connection_NOK);
						// Tag names must match exactly and case-sensitively. Several lookups use a
						// tag spelled differently from the property, such as tool_Identification
						// here and Last_Error, DG_date, DG_Errortype and CHkit_Torque below.
						Tool_Identification = lookingHeaderXML(xlmDoc, "tool_Identification", Tool_Identification); 
                        Crimping_tool = lookingHeaderXML(xlmDoc, "crimping_tool", Crimping_tool);
                        Type = lookingHeaderXML(xlmDoc, "type", Type);
                        Serial_Number = lookingHeaderXML(xlmDoc, "serial_Number", Serial_Number);
                        Firmwar = lookingHeaderXML(xlmDoc, "firmwar", Firmwar);
						Temperature = lookingHeaderXML(xlmDoc, "Temperature", Temperature);    
                        Warranty_Information = lookingHeaderXML(xlmDoc, "warranty_Information", Warranty_Information);
                        Beginning = lookingHeaderXML(xlmDoc, "beginning", Beginning);
                        Using_time = lookingHeaderXML(xlmDoc, "using_time", Using_time);
						Nbr_Cycles = lookingHeaderXML(xlmDoc, "Nbr_Cycles", Nbr_Cycles);
                        Counter_SAV = lookingHeaderXML(xlmDoc, "Counter_SAV", Counter_SAV);   
                        Synchronisation = lookingHeaderXML(xlmDoc, "synchronisation", Synchronisation);     
                        PC_Date = lookingHeaderXML(xlmDoc, "PC_Date", PC_Date);   
                        Tool_Date = lookingHeaderXML(xlmDoc, "Tool_Date", Tool_Date);   
                        Errors = lookingHeaderXML(xlmDoc, "Errors", Errors); 
                        Counter_Errors = lookingHeaderXML(xlmDoc, "Counter_Errors", Counter_Errors);
                        // The tag is Last_Error with a capital E, while the property is
                        // Last_error.
                        Last_error = lookingHeaderXML(xlmDoc, "Last_Error", Last_error);
                        Vbatt = lookingHeaderXML(xlmDoc, "Vbatt", Vbatt);
                        Power = lookingHeaderXML(xlmDoc, "Power", Power); 
                        Force = lookingHeaderXML(xlmDoc, "Force", Force);
						TimeCycleMax = lookingHeaderXML(xlmDoc, "TimeCycleMax", TimeCycleMax);
						TimeToStopCrimp = lookingHeaderXML(xlmDoc, "TimeToStopCrimp", TimeToStopCrimp);	
						TemperatureMax = lookingHeaderXML(xlmDoc, "TemperatureMax", TemperatureMax);
						GPS = lookingHeaderXML(xlmDoc, "GPS", GPS);
						ReturnIMax = lookingHeaderXML(xlmDoc, "ReturnIMax", ReturnIMax);
                        CycleMaxTime = lookingHeaderXML(xlmDoc, "CycleMaxTime", CycleMaxTime);
                        DG_Filename = lookingHeaderXML(xlmDoc, "DG_Filename", DG_Filename);
                        Life = lookingHeaderXML(xlmDoc, "Life", Life);
                        VieKO = lookingHeaderXML(xlmDoc, "VieKO", VieKO);
                        VieKOHTA =lookingHeaderXML(xlmDoc, "VieKOHTA", VieKOHTA);
                        VieSurv = lookingHeaderXML(xlmDoc, "VieSurv", VieSurv);
                        VieSurvHTA = lookingHeaderXML(xlmDoc, "VieSurvHTA", VieSurvHTA);
                        VieOK = lookingHeaderXML(xlmDoc, "VieOK", VieOK);
                        VieOKHTA = lookingHeaderXML(xlmDoc, "VieOKHTA", VieOKHTA);
                        Filtres = lookingHeaderXML(xlmDoc, "Filtres", Filtres);
						By_date = lookingHeaderXML(xlmDoc, "By_date", By_date);
						By_Error = lookingHeaderXML(xlmDoc, "By_Error", By_Error);
			            By_value = lookingHeaderXML(xlmDoc, "By_value", By_value);
						Update = lookingHeaderXML(xlmDoc, "Update", Update);
						Port = lookingHeaderXML(xlmDoc, "Port", Port);
						Select = lookingHeaderXML(xlmDoc, "Select", Select);
						Deselect = lookingHeaderXML(xlmDoc, "Deselect", Deselect);
						Apply_filtre = lookingHeaderXML(xlmDoc, "Apply_filtre", Apply_filtre);
						Discard_filtre = lookingHeaderXML(xlmDoc, "Discard_filtre", Discard_filtre);			
						Reload_Data = lookingHeaderXML(xlmDoc, "Reload_Data", Reload_Data);
						Save_CrimpFileXML = lookingHeaderXML(xlmDoc, "Save_CrimpFileXML", Save_CrimpFileXML);      
						Save_CurveToPdf = lookingHeaderXML(xlmDoc, "Save_CurveToPdf", Save_CurveToPdf);
						Open_CrimpFileXML = lookingHeaderXML(xlmDoc, "Open_CrimpFileXML", Open_CrimpFileXML);
						Wait_Data = lookingHeaderXML(xlmDoc, "Wait_Data", Wait_Data);
                        Error_First = lookingHeaderXML(xlmDoc, "Error_First", Error_First);
                        Error_Force = lookingHeaderXML(xlmDoc, "Error_Force", Error_Force);
                        Error_CycleTime = lookingHeaderXML(xlmDoc, "Error_CycleTime", Error_CycleTime);
                        Error_Temperature = lookingHeaderXML(xlmDoc, "Error_Temperature", Error_Temperature);
                        Error_PowerOrange = lookingHeaderXML(xlmDoc, "Error_PowerOrange", Error_PowerOrange);
                        Error_ForceOrange = lookingHeaderXML(xlmDoc, "Error_ForceOrange", Error_ForceOrange);
                        Error_Sensor = lookingHeaderXML(xlmDoc, "Error_Sensor", Error_Sensor);
                        Error_SDcard = lookingHeaderXML(xlmDoc, "Error_SDcard", Error_SDcard);
                        Error_GPS = lookingHeaderXML(xlmDoc, "Error_GPS", Error_GPS);
                        Error_CNT_SavNULL = lookingHeaderXML(xlmDoc, "Error_CNT_SavNULL", Error_CNT_SavNULL);
                        Error_CNT_SavLOW = lookingHeaderXML(xlmDoc, "Error_CNT_SavLOW", Error_CNT_SavLOW);
                        Error_NoError = lookingHeaderXML(xlmDoc, "Error_NoError", Error_NoError);
                        DG_Number = lookingHeaderXML(xlmDoc, "DG_Number", DG_Number);
                        // The tag DG_date has a lower-case d, while the property is DG_Date.
                        DG_Date = lookingHeaderXML(xlmDoc, "DG_date", DG_Date);
                        DG_GPS = lookingHeaderXML(xlmDoc, "DG_GPS", DG_GPS);
                        DG_NbPoint = lookingHeaderXML(xlmDoc, "DG_NbPoint", DG_NbPoint);
                        DG_ReturnType = lookingHeaderXML(xlmDoc, "DG_ReturnType", DG_ReturnType);
                        DG_Temperature = lookingHeaderXML(xlmDoc, "DG_Temperature", DG_Temperature);
                        DG_VBatt = lookingHeaderXML(xlmDoc, "DG_VBatt", DG_VBatt);
                        // Reads the tag DG_Errortype, which has a t that the property name
                        // DG_Errorype lacks.
                        DG_Errorype = lookingHeaderXML(xlmDoc, "DG_Errortype", DG_Errorype);
                        DG_ForceMax = lookingHeaderXML(xlmDoc, "DG_ForceMax", DG_ForceMax);
                        DG_ForceMin = lookingHeaderXML(xlmDoc, "DG_ForceMin", DG_ForceMin);
                        DG_IntensityMax = lookingHeaderXML(xlmDoc, "DG_IntensityMax", DG_IntensityMax);
                        DG_IntensityMin = lookingHeaderXML(xlmDoc, "DG_IntensityMin", DG_IntensityMin); 
                        DG_PowerMax = lookingHeaderXML(xlmDoc, "DG_PowerMax", DG_PowerMax);
                        CHkit_Title = lookingHeaderXML(xlmDoc, "CHkit_Title", CHkit_Title);
                        // CHkit_Force takes its text from the tag CHkit_Torque. CHkit_PBar has no
                        // lookup in this list.
                        CHkit_Force = lookingHeaderXML(xlmDoc, "CHkit_Torque", CHkit_Force);
                        CHkit_Intensity = lookingHeaderXML(xlmDoc, "CHkit_Intensity", CHkit_Intensity);
                        CHkit_Tension = lookingHeaderXML(xlmDoc, "CHkit_Tension", CHkit_Tension);
                        CHkit_Powers = lookingHeaderXML(xlmDoc, "CHkit_Powers", CHkit_Powers);
                        CHkit_Time = lookingHeaderXML(xlmDoc, "CHkit_Time", CHkit_Time);
                        CHkit_Amplitude = lookingHeaderXML(xlmDoc, "CHkit_Amplitude", CHkit_Amplitude);
                        Main_General = lookingHeaderXML(xlmDoc, "Main_General", Main_General);
                        Main_Analyse = lookingHeaderXML(xlmDoc, "Main_Analyse", Main_Analyse);
						Main_Parameters = lookingHeaderXML(xlmDoc, "Main_Parameters", Main_Parameters);
						Main_SAV = lookingHeaderXML(xlmDoc, "Main_SAV", Main_SAV);
                        Main_Client = lookingHeaderXML(xlmDoc, "Main_Client", Main_Client);
                        Main_Boot = lookingHeaderXML(xlmDoc, "Main_Boot", Main_Boot);
                        Main_Bluetooth = lookingHeaderXML(xlmDoc, "Main_Bluetooth", Main_Bluetooth);
                        Main_About = lookingHeaderXML(xlmDoc, "Main_About", Main_About);
                        Main_Language = lookingHeaderXML(xlmDoc, "Main_Language", Main_Language);
                        Main_LanguageFr = lookingHeaderXML(xlmDoc, "Main_LanguageFr", Main_LanguageFr);
                        Main_LanguageEn = lookingHeaderXML(xlmDoc, "Main_LanguageEn", Main_LanguageEn);
                        Main_LanguageEs = lookingHeaderXML(xlmDoc, "Main_LanguageEs", Main_LanguageEs);
                        Main_LanguageAra = lookingHeaderXML(xlmDoc, "Main_LanguageAra", Main_LanguageAra);
                        Main_LanguageGr = lookingHeaderXML(xlmDoc, "Main_LanguageGr", Main_LanguageGr);
                        Main_LanguageIt = lookingHeaderXML(xlmDoc, "Main_LanguageIt", Main_LanguageIt);
                        Main_LanguagePo = lookingHeaderXML(xlmDoc, "Main_LanguagePo", Main_LanguagePo);
                        Main_LanguageNl = lookingHeaderXML(xlmDoc, "Main_LanguageNl", Main_LanguageNl);
                        // Main_LanguagePol has no lookup, so the Main_Language block ends with
                        // Main_LanguageNl and the Polish caption keeps its default.
                        Param_Check_GoWaitDelay = lookingHeaderXML(xlmDoc, "Param_Check_GoWaitDelay", Param_Check_GoWaitDelay);
                        Param_Check_MotorWaitDelay = lookingHeaderXML(xlmDoc, "Param_Check_MotorWaitDelay", Param_Check_MotorWaitDelay);
                        Param_Check_MotorTimePWM = lookingHeaderXML(xlmDoc, "Param_Check_MotorTimePWM", Param_Check_MotorTimePWM);
                        Param_Check_CrimpImax = lookingHeaderXML(xlmDoc, "Param_Check_CrimpImax", Param_Check_CrimpImax);
                        Param_Check_ReturnMode = lookingHeaderXML(xlmDoc, "Param_Check_ReturnMode", Param_Check_ReturnMode);
                        // Param_Check_ReturnTime has no default, so when this tag is missing,
                        // lookingHeaderXML returns the null passed in and the caption stays null.
                        Param_Check_ReturnTime = lookingHeaderXML(xlmDoc, "Param_Check_ReturnTime", Param_Check_ReturnTime);
                        Param_Type_Device = lookingHeaderXML(xlmDoc, "Param_Type_Device", Param_Type_Device);
                        Param_Detect_Mode = lookingHeaderXML(xlmDoc, "Param_Detect_Mode", Param_Detect_Mode);
						Param_Check_TypeBoard = lookingHeaderXML(xlmDoc, "Param_Check_TypeBoard", Param_Check_TypeBoard);
						Param_Check_CounterSAV = lookingHeaderXML(xlmDoc, "Param_Check_CounterSAV", Param_Check_CounterSAV);
						Param_Check_BeginDate = lookingHeaderXML(xlmDoc, "Param_Check_BeginDate", Param_Check_BeginDate);
						Param_Check_SerialNumber = lookingHeaderXML(xlmDoc, "Param_Check_SerialNumber", Param_Check_SerialNumber);
						Param_Check_ResetFileCrimp = lookingHeaderXML(xlmDoc, "Param_Check_ResetFileCrimp", Param_Check_ResetFileCrimp);	
						Param_Check_ResetUsingTime = lookingHeaderXML(xlmDoc, "Param_Check_ResetUsingTime", Param_Check_ResetUsingTime);
						Param_Check_ResetErrorCounter = lookingHeaderXML(xlmDoc, "Param_Check_ResetErrorCounter", Param_Check_ResetErrorCounter); 	
						Param_Check_ResetLastMessage = lookingHeaderXML(xlmDoc, "Param_Check_ResetLastMessage", Param_Check_ResetLastMessage);        
						Param_Title = lookingHeaderXML(xlmDoc, "Param_Title", Param_Title);
						Param_Title_Intensity = lookingHeaderXML(xlmDoc, "Param_Title_Intensity", Param_Title_Intensity);        
						Param_Title_Info_SAV = lookingHeaderXML(xlmDoc, "Param_Title_Info_SAV", Param_Title_Info_SAV);
						Param_Title_Info_Config = lookingHeaderXML(xlmDoc, "Param_Title_Info_Config", Param_Title_Info_Config);
						Param_Title_Time_Value = lookingHeaderXML(xlmDoc, "Param_Title_Time_Value", Param_Title_Time_Value);
						Param_Title_Operation = lookingHeaderXML(xlmDoc, "Param_Title_Operation", Param_Title_Operation);
						Param_Title_Operation_Reset = lookingHeaderXML(xlmDoc, "Param_Title_Operation_Reset", Param_Title_Operation_Reset);     
						Param_Title_Thres_Config = lookingHeaderXML(xlmDoc, "Param_Title_Thres_Config", Param_Title_Thres_Config);
						Param_Title_Misc_Config = lookingHeaderXML(xlmDoc, "Param_Title_Misc_Config", Param_Title_Misc_Config); 
						Param_Bt_Reset = lookingHeaderXML(xlmDoc, "Param_Bt_Reset", Param_Bt_Reset);
						Param_Bt_Read = lookingHeaderXML(xlmDoc, "Param_Bt_Read", Param_Bt_Read);
						Param_Bt_Update = lookingHeaderXML(xlmDoc, "Param_Bt_Update", Param_Bt_Update);
						Param_Bt_LoadFileConfig = lookingHeaderXML(xlmDoc, "Param_Bt_LoadFileConfig", Param_Bt_LoadFileConfig);
						Param_Bt_SaveFileConfig = lookingHeaderXML(xlmDoc, "Param_Bt_SaveFileConfig", Param_Bt_SaveFileConfig);
						Pmini = lookingHeaderXML(xlmDoc, "Pmini", Pmini);
						Perr = lookingHeaderXML(xlmDoc, "Perr", Perr);	
						Pdecl = lookingHeaderXML(xlmDoc, "Pdecl", Pdecl);	
						Parret = lookingHeaderXML(xlmDoc, "Parret", Parret);		
						Urech = lookingHeaderXML(xlmDoc, "Urech", Urech);
						Umini = lookingHeaderXML(xlmDoc, "Umini", Umini);
						Diagcounter = lookingHeaderXML(xlmDoc, "Diagcounter", Diagcounter);
						STRdecl = lookingHeaderXML(xlmDoc, "STRdecl", STRdecl);
						STRarret = lookingHeaderXML(xlmDoc, "STRarret", STRarret);
						STRmini = lookingHeaderXML(xlmDoc, "STRmini", STRmini);
						STRerreur = lookingHeaderXML(xlmDoc, "STRerreur", STRerreur);
						SAV_Custumer_TitleSAV = lookingHeaderXML(xlmDoc, "SAV_Custumer_TitleSAV", SAV_Custumer_TitleSAV);
						SAV_Custumer_TitleCustumer = lookingHeaderXML(xlmDoc, "SAV_Custumer_TitleCustumer", SAV_Custumer_TitleCustumer);      
						SAV_Custumer_BTsave = lookingHeaderXML(xlmDoc, "SAV_Custumer_BTsave", SAV_Custumer_BTsave); 
						SAV_Custumer_BTdelete = lookingHeaderXML(xlmDoc, "SAV_Custumer_BTdelete", SAV_Custumer_BTdelete); 
						SAV_Custumer_BTload = lookingHeaderXML(xlmDoc, "SAV_Custumer_BTload", SAV_Custumer_BTload); 
						Boot_Textdefault = lookingHeaderXML(xlmDoc, "Boot_Textdefault", Boot_Textdefault); 
						Boot_ButtoOpenDialog = lookingHeaderXML(xlmDoc, "Boot_ButtoOpenDialog", Boot_ButtoOpenDialog); 
						Boot_ButtoLoad = lookingHeaderXML(xlmDoc, "Boot_ButtoLoad", Boot_ButtoLoad); 
						Boot_LebelAdress = lookingHeaderXML(xlmDoc, "Boot_LebelAdress", Boot_LebelAdress); 
						Boot_LebelPourcentage = lookingHeaderXML(xlmDoc, "Boot_LebelPourcentage", Boot_LebelPourcentage); 
						Bluetooth_MsgHelp = lookingHeaderXML(xlmDoc, "Bluetooth_MsgHelp", Bluetooth_MsgHelp); 
						// The order of these assignments does not matter, because each caption
						// depends only on its own tag and its own current value.
						Bluetooth_BtSearch = lookingHeaderXML(xlmDoc, "Bluetooth_BtSearch", Bluetooth_BtSearch); 

                    }
                }
            }
        }
        /// <summary>
        /// Read the file name and initialized the variables accordingly
        /// </summary>
        /// <returns></returns>
        public bool ReadFileName_LanguageInfo()
        {
            // Reused for each ItemLanguage. Each pass creates a new instance, so every entry added
            // to Language_InfoList is a separate object.
            LanguageInfo tmpLanguage = null;
            string path ="";

            XmlDocument xlmDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that language.xml
            // refers to.
            xlmDoc.XmlResolver = null;

            // With an empty path, nothing is loaded, and the result depends only on the selection
            // fields left by an earlier call.
            if (FileNameXLM_LanguageInfo != "")
            {
                try
                {
                    // A missing or malformed language.xml throws here. The catch returns false
                    // before Language_InfoList or any selection field is touched.
                    xlmDoc.Load(FileNameXLM_LanguageInfo);
                  
                }
                catch (Exception e)
                {
                    // Returning early leaves ID_Language, Language_InfoList, name_FileXLM and
                    // Selected_Language exactly as they were.
                    return false;
                }

                // GetElementsByTagName searches the whole document, so LanguageInfo may be nested
                // anywhere. Exactly one such element is required before anything is read.
                XmlNodeList nodeListLanguageInfo = xlmDoc.GetElementsByTagName("LanguageInfo");
                // If LanguageInfo is missing or appears more than once, the list is not cleared or
                // rebuilt. The return value then comes from the selection fields of an earlier
                // call.
                if (nodeListLanguageInfo.Count == 1)
                {
                    // Only the first SelectedLanguage element is used. This method does not check
                    // how many there are, while updateFileXLM_Language requires exactly one.
                    XmlNodeList nodeListSelectedLanguage = xlmDoc.GetElementsByTagName("SelectedLanguage");
                    // Converts the Id text to an unsigned number; for example, Id="3" selects the
                    // ItemLanguage whose Id is also 3.
                    ID_Language = System.Convert.ToUInt32(nodeListSelectedLanguage[0].Attributes.GetNamedItem("Id").Value);
                    XmlNodeList nodeListItemLanguage = xlmDoc.GetElementsByTagName("ItemLanguage");
                    // Each ItemLanguage needs the Id, languageName and NameFileXml attributes.
                    // The list is read afresh on every call.
                    Language_InfoList.Clear();
                    // Walks every ItemLanguage in document order, adds each one to the list, and
                    // picks the one whose Id equals ID_Language. If several items share that Id,
                    // the last one wins, because the loop does not stop at a match.
                    for(int i=0;i<nodeListItemLanguage.Count;i++)
                    {
                        tmpLanguage = new LanguageInfo();
                        // Each item's Id, languageName and NameFileXml attributes become ID,
                        // Name_Language and Name_LanguageFile on the new LanguageInfo.
                        tmpLanguage.ID = System.Convert.ToUInt32(nodeListItemLanguage[i].Attributes.GetNamedItem("Id").Value);
                        tmpLanguage.Name_Language = nodeListItemLanguage[i].Attributes.GetNamedItem("languageName").Value;
                        tmpLanguage.Name_LanguageFile = nodeListItemLanguage[i].Attributes.GetNamedItem("NameFileXml").Value;
                        Language_InfoList.Add(tmpLanguage);
                        // This comparison uses ID_Language as set just above from
                        // SelectedLanguage, so only the stored choice decides which file is
                        // selected.
                        if (tmpLanguage.ID == ID_Language)
                        {
                            // The folder is recomputed here, not taken from the constructor's
                            // local copy, so the language file is resolved beside the executable
                            // just like language.xml.
                            path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                            // For example, NameFileXml="lang3.xml" becomes the executable folder
                            // followed by \lang3.xml. UpdateLanguageSelect then loads that path.
                            name_FileXLM = path + "\\" + tmpLanguage.Name_LanguageFile;
                            Selected_Language = tmpLanguage.Name_Language;
                            Name_Language = tmpLanguage.Name_Language;
                        }
                    }
                }
            }
            // True means a language file path and a name are known, whether from this call or from
            // an earlier one. The fields are never reset here, so a scan that matches no ID keeps
            // the previous selection and still returns true.
            if ((name_FileXLM != "") && (Selected_Language != ""))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
 
        //**************************  Private function *************************
        /// <summary>
        ///  Read the XML doc to find the attribute "Header" of the tag and return its value
        ///  if the tag or the attribute is not found, then the default value find in "DefaultStr" is returned
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="TagName"></param>
        /// <param name="DefaultStr"></param>
        /// <returns></returns>
        private string  lookingHeaderXML(XmlDocument doc, string TagName,string DefaultStr)
        {
            // Filled from the document, then indexed at 0. Only the first element with the tag
            // name counts, even if the file repeats the tag.
            XmlNodeList TagList;
            string StrReturn ="";
            try
            {
                // Searches the whole document by exact, case-sensitive element name. An absent tag
                // gives an empty list, not an exception.
                TagList = doc.GetElementsByTagName(TagName);
            }
            catch (Exception e)
            {
                // Any exception from the search falls back to the caller's current caption, so a
                // lookup never leaves the caption empty by accident.
                return DefaultStr;
            }
            try
            {
                // On an empty list, TagList[0] is null. A missing Header attribute makes
                // GetNamedItem return null. In both cases, reading Value throws, and the catch
                // below returns DefaultStr.
                StrReturn = TagList[0].Attributes.GetNamedItem("Header").Value;
            }
            catch (Exception e)
            {
                // For example, if <Force/> has no Header, the caption passed in, such as
                // "Strength", comes back unchanged.
                return DefaultStr;
            }
            // The Header text is returned as it is, even when empty. With Header="", the caption
            // becomes an empty string rather than keeping its default.
            return StrReturn;
        }
        /// <summary>
        /// Function to update the language.xml with the ID of the language selected
        /// </summary>
        /// <param name="FileXML_Language"></param>
        /// <param name="ID_toUpdate"></param>
        private void updateFileXLM_Language(string FileXML_Language,  uint ID_toUpdate)  
        {
            // Records whether Load threw, so the file is only inspected and rewritten when it
            // parsed.
            bool isError = false;
            XmlDocument xlmDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities, and saving
            // writes back only what was loaded.
            xlmDoc.XmlResolver = null;

            // An empty path skips the update entirely. changeLanguage then re-reads the unchanged
            // file.
            if (FileXML_Language != "")
            {
                try
                {
                    // A missing or malformed file throws here. The catch sets isError, and the
                    // stored selection stays as it was.
                    xlmDoc.Load(FileXML_Language);
                    isError = false;
                }
                catch (Exception e)
                {
                    // The failure is swallowed. changeLanguage cannot tell that the new ID was not
                    // written, and its re-read finds the old selection.
                    isError = true;
                }

                // Only a document that parsed is checked for the expected structure below.
                if (isError == false)
                {
                    XmlNodeList nodeListLanguageInfo = xlmDoc.GetElementsByTagName("LanguageInfo");
                    // Requires exactly one LanguageInfo, matching the check in
                    // ReadFileName_LanguageInfo.
                    if (nodeListLanguageInfo.Count == 1)
                    {
                        XmlNodeList nodeListSelectedLanguage = xlmDoc.GetElementsByTagName("SelectedLanguage");
                        // Also requires exactly one SelectedLanguage, stricter than
                        // ReadFileName_LanguageInfo, which just takes the first. A file with two
                        // SelectedLanguage elements is never updated.
                        if (nodeListSelectedLanguage.Count == 1)
                        {
                            UInt32 storedId = 0;
                  
                            // This is the Id attribute node itself, so changing its Value below
                            // edits the loaded document directly.
                            XmlNode TagSelectedLanguage = nodeListSelectedLanguage[0].Attributes.GetNamedItem("Id");
                            string StrId = TagSelectedLanguage.Value;
                            try
                            {
                                // If the Id text does not parse, storedId stays 0. A request for
                                // ID 0 then writes nothing, while any other ID replaces the text.
                                storedId = UInt32.Parse(StrId);
                            }
                            catch (Exception e)
                            {
                            }
                         
                            
                            // The file is rewritten only when the ID differs. For example, asking
                            // for 2 when Id="2" leaves language.xml untouched.
                            if (storedId != ID_toUpdate)
                            {
                                // The new value is the decimal text of the ID; for example, 4 is
                                // written as "4".
                                TagSelectedLanguage.Value = ID_toUpdate.ToString();
                                // Saves the whole document back to the same path, replacing the
                                // previous file. If the file is read-only or locked, Save throws,
                                // and this method does not catch that exception.
                                xlmDoc.Save(FileXML_Language);
                            }
                        }
                    }
                }
            }
        }
    

        /// <summary>
        /// One ItemLanguage entry from language.xml. It is built by ReadFileName_LanguageInfo and
        /// stored in Language_InfoList, so a picker can show each name and the chosen ID can be
        /// passed to changeLanguage.
        /// </summary>
        public class LanguageInfo : VMBase
        {
            // Datas
            private uint iD;
            private string name_Language;
            private string name_LanguageFile;

            /// <summary>
            /// Copied from the item's Id attribute. ReadFileName_LanguageInfo compares it with the
            /// SelectedLanguage Id to choose the language file.
            /// </summary>
            public uint ID
            {
                get { return iD; }
                set
                {
                    if (iD != value)
                    {
                        iD = value;
                        OnPropertyChanged("ID");
                    }
                }
            }

            /// <summary>
            /// Copied from the item's languageName attribute. When this item is selected, the same
            /// text goes into Selected_Language and the outer Name_Language.
            /// </summary>
            public string Name_Language
            {
                get
                {
                    return name_Language;

                }
                set
                {
                    if (name_Language != value)
                    {
                        name_Language = value;
                        OnPropertyChanged("Name_Language");
                    }
                }
            }

            /// <summary>
            /// Copied from the item's NameFileXml attribute. It is a file name relative to the
            /// executable's folder, which ReadFileName_LanguageInfo joins with a backslash to build
            /// name_FileXLM.
            /// </summary>
            public string Name_LanguageFile
            {
                get { return name_LanguageFile; }
                set
                {
                    if (name_LanguageFile != value)
                    {
                        name_LanguageFile = value;
                        OnPropertyChanged("Name_LanguageFile");
                    }
                }
            }

            /// <summary>
            /// Starts the entry at ID 0 with empty names, so an object that is never filled in
            /// still has non-null strings.
            /// </summary>
            public LanguageInfo()
            {
                // Assigning through the properties calls OnPropertyChanged only where the value
                // differs. The string fields start as null, so the two string assignments below
                // raise it, while the ID assignment does not, since iD already starts at 0.
                ID = 0;
                Name_Language = "";
                Name_LanguageFile = "";
            }
        }

    }
}
