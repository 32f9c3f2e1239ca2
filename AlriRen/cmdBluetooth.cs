namespace AlriRen
{
    public class cmdBluetooth : VMBase
    {
        /// <summary>
        /// The constructor assigns every property, so these defaults are always replaced.
        /// </summary>
        private string _Desc = "desc";
        private string _Data = "data";
        private int _Id;

        public cmdBluetooth(int id, string desc, string data)
        {
            // Assigning through the properties instead of the fields means each of these three
            // lines also calls OnPropertyChanged during construction.
            Id = id;
            Desc = desc;
            Data = data;
        }

        public int Id
        {
            get { return _Id; }
            // OnPropertyChanged is called with the property name on every assignment, even when
            // the value is unchanged.
            set { _Id = value; OnPropertyChanged("Id"); }
        }


        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; OnPropertyChanged("Desc"); }
        }

        public string Data
        {
            get { return _Data; }
            set { _Data = value; OnPropertyChanged("Data"); }
        }

    }
}
