/*
 * Holds one recorded crimp cycle as a bindable object. It stores the cycle's identifiers and
 * conditions (number, GPS text, temperature, battery value, date, duration and error data) plus
 * four sampled series of PointD, each with a stored minimum and maximum. Every setter compares the
 * new value with its backing field and calls OnPropertyChanged from VMBase only when they differ,
 * so listeners hear of real changes only. The bounds are stored as given and never computed from
 * the arrays, so a caller that replaces a series must also set its bounds.
 */
using System;
using System.Windows;

namespace AlriRen
{
    public class Curve : VMBase
    {
        uint number;

        public uint Number
        {
            get { return number; }
            set
            {
                // Writing the same number again raises no notification; every setter below uses
                // the same guard.
                if (number != value)
                {
                    number = value;
                    // The literal is the property's own name, and nothing ties the two together,
                    // so renaming the property means updating this string as well.
                    OnPropertyChanged("Number");
                }
            }
        }

        ushort return_Type;

        public ushort Return_Type
        {
            get { return return_Type; }
            set
            {
                if (return_Type != value)
                {
                    return_Type = value;
                    OnPropertyChanged("Return_Type");
                }
            }
        }

        string gPS;

        public string GPS
        {
            get { return gPS; }
            set
            {
                // Strings compare by content, so an equal string built elsewhere raises nothing,
                // while a change from null to text, or back, does notify.
                if (gPS != value)
                {
                    gPS = value;
                    OnPropertyChanged("GPS");
                }
            }
        }

        short temperature;

        public short Temperature
        {
            get { return temperature; }
            set
            {
                if (temperature != value)
                {
                    temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }

        ushort vBatt;

        public ushort VBatt
        {
            get { return vBatt; }
            set
            {
                if (vBatt != value)
                {
                    vBatt = value;
                    OnPropertyChanged("VBatt");
                }
            }
        }
        
        DateTime date;

        public DateTime Date
        {
            get { return date; }
            set
            {
                // DateTime equality compares ticks only, so two dates that differ only in Kind
                // count as equal and raise nothing.
                if (date != value)
                {
                    date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        ushort time_duration;

        public ushort Time_duration
        {
            get { return time_duration; }
            set
            {
                if (time_duration != value)
                {
                    time_duration = value;
                    OnPropertyChanged("Time_duration");
                }
            }
        }

        int errorNumber;

        public int ErrorNumber
        {
            get { return errorNumber; }
            set
            {
                if (errorNumber != value)
                {
                    errorNumber = value;
                    OnPropertyChanged("ErrorNumber");
                }
            }
        }

        string error_Type;

        public string Error_Type
        {
            get { return error_Type; }
            set
            {
                if (error_Type != value)
                {
                    error_Type = value;
                    OnPropertyChanged("Error_Type");
                }
            }
        }

        ushort nb_Point;

        public ushort Nb_Point
        {
            get { return nb_Point; }
            set
            {
                if (nb_Point != value)
                {
                    nb_Point = value;
                    OnPropertyChanged("Nb_Point");
                }
            }
        }

        uint p_Max;

        public uint P_Max
        {
            get { return p_Max; }
            set
            {
                if (p_Max != value)
                {
                    p_Max = value;
                    OnPropertyChanged("P_Max");
                }
            }
        }

        /// <summary>
        /// Pres_Max is a field separate from P_Max and is filled only through this property; the
        /// constructor never sets it.
        /// </summary>
        uint pres_Max;

        public uint Pres_Max
        {
            get { return pres_Max; }
            set
            {
                if (pres_Max != value)
                {
                    pres_Max = value;
                    OnPropertyChanged("Pres_Max");
                }
            }
        }

        bool isSertissageLong;

        public bool IsSertissageLong
        {
            get { return isSertissageLong; }
            set
            {
                if (isSertissageLong != value)
                {
                    isSertissageLong = value;
                    OnPropertyChanged("IsSertissageLong");
                }
            }
        }

        PointD[] intensity;
        
        public PointD[] Intensity
        {
            get { return intensity; }
            set
            {
                // Arrays compare by reference. Changing elements inside the current array, or
                // assigning the same array again, raises no notification; listeners see new
                // samples only when a different array is assigned.
                if (intensity != value)
                {
                    intensity = value;
                    OnPropertyChanged("Intensity");
                }
            }
        }

        double max_Intensity;

        public double Max_Intensity
        {
            get { return max_Intensity; }
            set
            {
                // With double, NaN != NaN is true, so assigning NaN to a bound that already holds
                // NaN raises a notification every time.
                if (max_Intensity != value)
                {
                    max_Intensity = value;
                    OnPropertyChanged("Max_Intensity");
                }
            }
        }

        double min_Intensity;

        public double Min_Intensity
        {
            get { return min_Intensity; }
            set
            {
                if (min_Intensity != value)
                {
                    min_Intensity = value;
                    OnPropertyChanged("Min_Intensity");
                }
            }
        }

        PointD[] torque;

        public PointD[] Torque
        {
            get { return torque; }
            set
            {
                if (torque != value)
                {
                    torque = value;
                    OnPropertyChanged("Torque");
                }
            }
        }

        double max_Torque;

        public double Max_Torque
        {
            get { return max_Torque; }
            set
            {
                if (max_Torque != value)
                {
                    max_Torque = value;
                    OnPropertyChanged("Max_Torque");
                }
            }
        }

        double min_Torque;

        public double Min_Torque
        {
            get { return min_Torque; }
            set
            {
                if (min_Torque != value)
                {
                    min_Torque = value;
                    OnPropertyChanged("Min_Torque");
                }
            }
        }
        
        PointD[] tension;

        public PointD[] Tension
        {
            get { return tension; }
            set
            {
                if (tension != value)
                {
                    tension = value;
                    OnPropertyChanged("Tension");
                }
            }
        }

        double min_Tension;

        public double Min_Tension
        {
            get { return min_Tension; }
            set
            {
                if (min_Tension != value)
                {
                    min_Tension = value;
                    OnPropertyChanged("Min_Tension");
                }
            }
        }

        double max_Tension;

        public double Max_Tension
        {
            get { return max_Tension; }
            set
            {
                if (max_Tension != value)
                {
                    max_Tension = value;
                    OnPropertyChanged("Max_Tension");
                }
            }
        }

        PointD[] powers;

        public PointD[] Powers
        {
            get { return powers; }
            set
            {
                if (powers != value)
                {
                    powers = value;
                    OnPropertyChanged("Powers");
                }
            }
        }

        double min_Powers;

        public double Min_Powers
        {
            get { return min_Powers; }
            set
            {
                if (min_Powers != value)
                {
                    min_Powers = value;
                    OnPropertyChanged("Min_Powers");
                }
            }
        }

        double max_Powers;

        public double Max_Powers
        {
            get { return max_Powers; }
            set
            {
                if (max_Powers != value)
                {
                    max_Powers = value;
                    OnPropertyChanged("Max_Powers");
                }
            }
        }

        /// <summary>
        /// Parameters are positional. All four arrays come before the eight bounds, each bound pair
        /// is given max first, and p_max and the time duration come last. Because eight doubles sit
        /// side by side, a swapped pair still compiles. ErrorNumber, Pres_Max and IsSertissageLong
        /// are not parameters and keep 0, 0 and false.
        /// </summary>
        public Curve(uint tmp_number, ushort tmp_return_Type, string tmp_gPS, short temperature, ushort vBatt, 
            DateTime tmp_date, string tmp_error_Type, ushort tmp_nb_Point, 
            PointD[] tmp_intensity, PointD[] tmp_torque, PointD[] tmp_Tension, PointD[] tmp_Power,
            double tmp_max_Intensity, double tmp_min_Intensity, double tmp_max_Torque, double tmp_min_Torque, 
            double tmp_max_Tension, double tmp_min_Tension, double tmp_max_Power, double tmp_min_Power, uint tmp_p_max, ushort tmp_time_duration)
        {
            this.number = tmp_number;
            this.return_Type = tmp_return_Type;
            this.gPS = tmp_gPS;
            // this. is required because the parameters temperature and vBatt carry the field
            // names; without it each parameter would be assigned to itself and the field would
            // stay 0.
            this.temperature = temperature;
            this.vBatt = vBatt;
            this.date = tmp_date;
            this.error_Type = tmp_error_Type;
            // The point count is stored as given and is not checked against the lengths of the
            // arrays.
            this.nb_Point = tmp_nb_Point;
            this.max_Intensity = tmp_max_Intensity;
            this.min_Intensity = tmp_min_Intensity;
            this.max_Torque = tmp_max_Torque;
            this.min_Torque = tmp_min_Torque;
            this.intensity = tmp_intensity;
            this.torque = tmp_torque;
            // From here the tension and power values go through the public setters instead of the
            // fields. Each one therefore notifies when it differs from its default (null or 0),
            // whereas the assignments above notify nothing.
            this.Max_Tension = tmp_max_Tension;
            this.Min_Tension = tmp_min_Tension;
            this.Tension = tmp_Tension;
            this.Powers = tmp_Power;
            this.Min_Powers = tmp_min_Power;
            this.Max_Powers = tmp_max_Power;
            this.p_Max = tmp_p_max;
            this.time_duration = tmp_time_duration;
        }

        /// <summary>
        /// Leaves every field at its default: numbers 0, strings and arrays null, Date at
        /// DateTime.MinValue and the flag false. Values set afterwards go through the setters, each
        /// of which notifies.
        /// </summary>
        public Curve()
        {
        }
    }
}
