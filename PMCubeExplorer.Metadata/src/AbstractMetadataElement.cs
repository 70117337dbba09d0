using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// Base of every element of the cube's metadata. Elements are written by reference, because the
    /// graph has cycles (levels and their parents, dimensions and their root).
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class AbstractMetadataElement : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Visits this element, then each element below it.
        /// </summary>
        public virtual void Accept(IMetadataVisitor visitor)
        {
            visitor.Visit(this);
            foreach (var element in GetChildElements().Where(element => element != null))
            {
                element.Accept(visitor);
            }
        }

        protected virtual IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            return Enumerable.Empty<AbstractMetadataElement>();
        }
    }
}
