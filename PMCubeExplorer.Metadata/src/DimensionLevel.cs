/*
 * Describes a level backed by its own table, together with the levels above it; Parents is a list,
 * so one level can sit under several parents. When visited, its TableInfo comes before whatever
 * the base level yields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A level with its own table of values.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DimensionLevel : AbstractDimensionLevel
    {
        private DimensionLevelTableInfo _TableInfo = new DimensionLevelTableInfo();
        private ObservableCollection<AbstractDimensionLevel> _Parents = new ObservableCollection<AbstractDimensionLevel>();

        /// <summary>
        /// Leaves Dimension as the base class starts it; the other constructor sets it at once.
        /// </summary>
        public DimensionLevel()
        {
        }

        public DimensionLevel(Dimension dimension)
        {
            Dimension = dimension;
        }

        [DataMember]
        public DimensionLevelTableInfo TableInfo
        {
            get { return _TableInfo; }
            set { _TableInfo = value; OnPropertyChanged("TableInfo"); }
        }

        [DataMember]
        public ObservableCollection<AbstractDimensionLevel> Parents
        {
            get { return _Parents; }
            set { _Parents = value; OnPropertyChanged("Parents"); }
        }

        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            // TableInfo is yielded first, so a visitor meets the level's table before the base
            // class's children.
            return new AbstractMetadataElement[] { TableInfo }.Concat(base.GetChildElements());
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
