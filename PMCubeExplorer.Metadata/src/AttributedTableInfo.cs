/*
 * Adds to a table a bindable list of SimpleAttribute columns and makes that list the table's
 * children, so Accept walks into every attribute.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A table with simple attribute columns.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class AttributedTableInfo : AbstractTableInfo
    {
        private ObservableCollection<SimpleAttribute> _Attributes = new ObservableCollection<SimpleAttribute>();

        [DataMember]
        public ObservableCollection<SimpleAttribute> Attributes
        {
            get { return _Attributes; }
            set { _Attributes = value; OnPropertyChanged("Attributes"); }
        }

        /// <summary>
        /// Only the attributes are children; Name and Id are plain strings, and a null entry is
        /// skipped by Accept.
        /// </summary>
        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            return Attributes;
        }
    }
}
