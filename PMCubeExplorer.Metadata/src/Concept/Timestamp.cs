/*
 * Marks an attribute as holding a time and keeps the format that time is written in; only Format
 * is a data member, so Name is fixed text and never saved.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata.Concept
{
    /// <summary>
    /// The attribute holds the time of an event, written in Format.
    /// </summary>
    [DataContract]
    public class Timestamp : IConcept, INotifyPropertyChanged
    {
        private string _Format;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return "Timestamp"; }
        }

        [DataMember]
        public string Format
        {
            get { return _Format; }
            // Raises PropertyChanged itself, since this class does not derive from
            // AbstractMetadataElement; it fires even when the value is unchanged.
            set
            {
                _Format = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Format"));
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
