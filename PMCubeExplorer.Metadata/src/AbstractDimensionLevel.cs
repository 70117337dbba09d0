/*
 * Holds one level of a dimension: its name, owning dimension, finer child levels, values and
 * tree-view state, each raising a property change when set. AddChild and RemoveChild keep the
 * child list and each child's Parents list in step. GetLeafLevel walks down through first
 * children, and GetChildElements feeds the children into the base class's recursive Accept.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A level of a dimension. Children are the finer levels below it; a level may sit under
    /// several parents.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(DimensionLevel))]
    [KnownType(typeof(AllLevel))]
    public abstract class AbstractDimensionLevel : AbstractMetadataElement
    {
        private string _Name;
        private Dimension _Dimension;
        private ObservableCollection<DimensionLevel> _Children = new ObservableCollection<DimensionLevel>();
        private ObservableCollection<DimensionLevelValue> _Values = new ObservableCollection<DimensionLevelValue>();
        /// <summary>
        /// Neither tree state is a DataMember, so expansion and selection are not written with the
        /// metadata and start as false after reading.
        /// </summary>
        private bool _IsExpanded;
        private bool _IsSelected;

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        [DataMember]
        public Dimension Dimension
        {
            get { return _Dimension; }
            set { _Dimension = value; OnPropertyChanged("Dimension"); }
        }

        [DataMember]
        public ObservableCollection<DimensionLevel> Children
        {
            get { return _Children; }
            set { _Children = value; OnPropertyChanged("Children"); }
        }

        /// <summary>
        /// The level's values, read from its table by the loader.
        /// </summary>
        [DataMember]
        public ObservableCollection<DimensionLevelValue> Values
        {
            get { return _Values; }
            set { _Values = value; OnPropertyChanged("Values"); }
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
        /// The finest level, reached through the first child of each level; null for a root
        /// without levels.
        /// </summary>
        public DimensionLevel GetLeafLevel()
        {
            // Example: a level with children A then B, where A has child C and C has none, gives
            // C; B's branch is never looked at.
            AbstractDimensionLevel level = this;
            while (level.Children.Count > 0)
            {
                level = level.Children[0];
            }
            return level as DimensionLevel;
        }

        /// <summary>
        /// Both sides of the link change together; editing Children directly leaves the child's
        /// Parents out of step.
        /// </summary>
        public void AddChild(DimensionLevel child)
        {
            Children.Add(child);
            child.Parents.Add(this);
        }

        public void RemoveChild(DimensionLevel child)
        {
            Children.Remove(child);
            child.Parents.Remove(this);
        }

        /// <summary>
        /// Accept recurses through this, so a level under two parents gets Visit called once for
        /// each parent it is reached through.
        /// </summary>
        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            return Children;
        }
    }
}
