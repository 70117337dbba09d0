/*
 * Models one dimension as a tree whose root is an AllLevel pointing back to this dimension. Name
 * and Type are saved; IsExpanded and IsSelected are view state for a tree and not data members, so
 * they start false after a load. Root's setter also raises RootLevel, since that property is built
 * from Root.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A tree of levels under an "All" root. Type is the type of the level values.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Dimension : AbstractMetadataElement, IAttribute
    {
        private string _Name;
        private string _Type;
        private AllLevel _Root;
        private bool _IsExpanded;
        private bool _IsSelected;

        /// <summary>
        /// The data contract serializer does not run this constructor, so a loaded dimension takes
        /// its root from the file.
        /// </summary>
        public Dimension()
        {
            Root = new AllLevel { Dimension = this };
        }

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        [DataMember]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; OnPropertyChanged("Type"); }
        }

        [DataMember]
        public AllLevel Root
        {
            get { return _Root; }
            set { _Root = value; OnPropertyChanged("Root"); OnPropertyChanged("RootLevel"); }
        }

        /// <summary>
        /// The root alone, as the items of a tree view.
        /// </summary>
        public ObservableCollection<AbstractDimensionLevel> RootLevel
        {
            // A new one-item collection on each get; adding to it does not change Root.
            get { return new ObservableCollection<AbstractDimensionLevel> { Root }; }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set { _IsExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Only the root is a direct child; the levels below are reached through the root's own
        /// Accept.
        /// </summary>
        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            yield return Root;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
