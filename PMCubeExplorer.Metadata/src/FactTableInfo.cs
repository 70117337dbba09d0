/*
 * Models the fact table as a table plus a list of column-to-leaf-level pairs. The interface's
 * default lookup scans that list for a given level and returns the column name of the first
 * matching pair.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The fact table: one column per case dimension, pointing to its leaf level.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FactTableInfo : AbstractTableInfo, IDimensionAttributable
    {
        private ObservableCollection<KeyValuePair<string, DimensionLevel>> _DimensionAttributes = new ObservableCollection<KeyValuePair<string, DimensionLevel>>();

        [DataMember]
        public ObservableCollection<KeyValuePair<string, DimensionLevel>> DimensionAttributes
        {
            get { return _DimensionAttributes; }
            // Replacing the collection raises a change for this property, but adding or removing
            // pairs only raises the collection's own CollectionChanged event.
            set { _DimensionAttributes = value; OnPropertyChanged("DimensionAttributes"); }
        }
    }
}
