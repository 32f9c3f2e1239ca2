/*
 * Defines numeric codes: boot sequence states, crimp error codes, a four-step status and two sets
 * of command identifiers. Members without an explicit value take the previous value plus one.
 */
namespace AlriRen
{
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
        /// ERROR_FIRST and ERROR_P_RED share 0x01, so one switch cannot list both as cases, and
        /// converting 1 to a name may give either.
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
    /// Command codes for comments, crimp files and firmware. They start at 0x80 so that they stay
    /// clear of the EnumUpdateInfoCMD codes and still fit the command byte of a frame.
    /// </summary>
    public enum msg
    {
        /// <summary>
        /// Later members count up from here, ending with Firmware at 0x87.
        /// </summary>
        dataCommentSAV = 0x80,
        getCommentSAV,
        delCommentSAV,
        dataCommentClient,
        getCommentClient,
        delCommentClient,
        CrimpFile,
        Firmware
    }

    public enum EnumUpdateInfoCMD
    {
      /// <summary>
      /// Inserting or removing a member shifts the code of every command after it; for example,
      /// SerialNumberKey is 1 and GET_TEMPERATURE is 15.
      /// </summary>
      NO_THING=0,
      SerialNumberKey,
      USEDTIMECOUNTER,
      DateKey,
      UPDATE_FILE_CRIMP,
      UsedSapCounter,
      SYNCHRONISATION,
      RetMode,
      UPDATE_FILE_CRIMP_COMT,
      USEDCOUNTERWAV,		
      GO_WAIT_DELAY,		
      MOTOR_WAIT_DELAY,	
      MOTOR_TIME_PWM,	
      IMAX_CRIMP_CALIBRAGE,
      name_component,
      GET_TEMPERATURE,
      UPDATE_TOTAL_USED,
      CompteurCycle,
      GET_VERSION_SOFT,
      GET_VBATT,
      PowerCrimpMaxKey,
      FORCE,
      CrimpTimeMax,
      TEMP_MAXKEY,
      GPS_Within_Area,
      AnaRetMode,
      P_MinKey,
      P_Max_errorKey,
      UNOM,
      V_MaxKey,
      V_MinKey,
      P_StopKey,
      T_StopKey,
      DAIGCOUNT,
      tmc_t7_sup,
      REGISTRE,
      SelectionTypeHCB,
     Str_StopKey,
     Str_T_StopKey,
     Str_MinKey,
     Str_max_errorKey,
     TimeToStopCrimp,

     WR_BLUETOOCH,
     Long,
     Laat,
     UsedCounterReachSap,
     TextPos,
     T_Max_errorKey,

     /// <summary>
     /// MAX_CMD takes the value 48, one past T_Max_errorKey at 47, and it equals the command count
     /// only while it stays last.
     /// </summary>
     MAX_CMD
    }
}
