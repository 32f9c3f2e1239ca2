/*
 * Describes one crimp file entry for a bindable list: its name, a date kept as text and its index.
 * Each property raises a change notification through VMBase only when the value actually changes.
 */
using System;
using System.Windows;

namespace AlriRen
{
    public class FilesCrimpName : VMBase
    {
        string _NameFile;

        public string NameFile
        {
            get { return _NameFile; }
            set
            {
                if (_NameFile != value)
                {
                    _NameFile = value;
                    OnPropertyChanged("NameFile");
                }
            }
        }

        string _DateFile;

        public string DateFile
        {
            get { return _DateFile; }
            set
            {
                if (_DateFile != value)
                {
                    _DateFile = value;
                    OnPropertyChanged("DateFile");
                }
            }
        }

        int _IndexFile;

        public int IndexFile
        {
            get { return _IndexFile; }
            set
            {
                if (_IndexFile != value)
                {
                    _IndexFile = value;
                    OnPropertyChanged("IndexFile");
                }
            }
        }
            
        /// <summary>
        /// Assigns through the properties, so name and index each notify when they differ from null
        /// and 0. DateFile stays null until it is set.
        /// </summary>
        public FilesCrimpName(String nameFile, int index)
        {
            NameFile = nameFile;
            IndexFile = index;
        }
        public FilesCrimpName()
        {
        }
    }
}
