using System;
using System.ComponentModel;

namespace AlriRen
{
    public struct SerialFrame
    {
        
        public UInt16 CMD;
        public String DATA;
        public UInt16 AK;

        /// <summary>
        /// The bool argument is ignored and exists only because a struct cannot declare a
        /// parameterless constructor. default(SerialFrame) leaves DATA null, while this constructor
        /// gives an empty string.
        /// </summary>
        public SerialFrame(bool ok)
        {
            CMD = 0;
            DATA = "";
            AK = 0;
        }

    }
    public struct UpdateInfoStruct
    {
        public EnumUpdateInfoCMD[] enumCMD;
        public bool isSetter;
        public bool isGetter;
        public String[] Data;
        public int lenght_array;
        public int currentIndex;
        public UpdateInfoStruct(bool ok)
        {
            // Both arrays always get 43 slots, so any index used with them must stay below 43.
            enumCMD = new EnumUpdateInfoCMD[43];
            Data = new String[43];
            isSetter = false;
            isGetter = false;
            // The value -1 means no entry is selected yet.
            currentIndex = -1;
            lenght_array = 0; 
        }
    }
    public struct SetCheckInfoStruct
    {
        public EnumUpdateInfoCMD enumCMD;
        public String Data;
        public SetCheckInfoStruct(bool ok)
        {
            enumCMD = EnumUpdateInfoCMD.NO_THING;            
            Data = "";           

        }
    }

    public struct PointD
    {

        public Double X, Y;
        public PointD(bool ok)
        {
            X = 0;
            Y = 0;
        }
    
    }

    public class VMBase : INotifyPropertyChanged

    {

        public event PropertyChangedEventHandler PropertyChanged;

        //This method it's invocked every time a Property of a ViewModel is changed
  
        protected void OnPropertyChanged(string property)

        {

            //if there are no subscribers, the PropertyChanged event will be null, so we invoke the event only when it is not null

            if (PropertyChanged != null)

            {

                PropertyChanged(this, new PropertyChangedEventArgs(property));

            }

        }

    }


}
