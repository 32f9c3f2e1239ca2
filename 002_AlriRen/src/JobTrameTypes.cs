namespace AlriRen
{
    /// <summary>
    /// Firmware boot stages; the numeric values are kept explicit so they stay fixed even if
    /// entries are reordered.
    /// </summary>
    public enum BootState
    {
        Reset = 0,
        Cleaning = 1,
        IVT_Writing = 2,
        Appli_Writing = 3,
        Appli_Config = 4,
        Launch_Appli = 5,
        Stop = 6,
        End = 7,
        Error = 8
    }

    public enum EnumErrorType
    {
        ERROR_NO_ERROR = 0,

        /// <summary>
        /// ERROR_FIRST and ERROR_P_RED share 0x01, so converting 1 to text may give either name.
        /// </summary>
        ERROR_FIRST = 0x01,
        ERROR_P_RED = 0x01,
        ERROR_F_RED = 0x02,
        ERROR_CYCLE_TIME = 0x03,
        ERROR_TEMPERATURE = 0x04,
        ERROR_P_ORANGE = 0x05,
        ERROR_F_ORANGE = 0x06,
        ERROR_SENSOR = 0x07,
        ERROR_SD_CARD = 0x08,
        ERROR_GPS = 0x09,
        ERROR_SAV_CNT_NULL = 0x0A,
        ERROR_SAV_CNT_LOW = 0x0B
    }

    public enum EnumStat
    {
        WAIT = 0,
        WRITE,
        READ,
        DELETE
    }
    /// <summary>
    /// Command codes for reading or changing device settings; values are implicit from zero, so
    /// inserting an entry shifts every later code.
    /// </summary>
    public enum EnumUpdateInfoCMD
    {
      NO_THING=0,
      SERIAL_NUMBER,
      USING_TIME,
      DATE_BEGIN,
      RESET_FILE_CRIMP,
      COUNTER_SAV,
      DATE_INTERNE,
      RETURN_MODE,
      LAST_MESSAGE_ERROR,
      COUNTER_ERROR,		
      GO_WAIT_DELAY,		
      MOTOR_WAIT_DELAY,	
      MOTOR_TIME_PWM,	
      IMAX_CRIMP_CALIBRAGE,
      TYPE_BOARD,
      GET_TEMPERATURE,
      GET_NBR_CRIMP,
      RESET_NBR_CRIMP,
      GET_VERSION_SOFT,
      GET_VBATT,
      POWER,
      FORCE,
      TIME_CYCLE_MAX,
      TEMPERATURE_MAX,
      GPS,
      RETURN_IMAX,
      PMINI,
      PERREUR,
      UNOM,
      URECH,
      UMINI,
      PDECL,
      PARRET,
      DIAGCOUNTER,
      RETURN_TIME,
      RD_COMMENT,
      DETECTION_MODE,
     StrDECL,
     StrARRET,
     StrMINI,
     StrERREUR,
     TIME_TO_STOP,

     WR_BLUETOOCH,

     /// <summary>
     /// Last entry, so its value equals the number of commands before it and can size tables
     /// indexed by command.
     /// </summary>
     MAX_CMD
    }
}
