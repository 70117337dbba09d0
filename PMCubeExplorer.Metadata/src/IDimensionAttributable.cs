using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A table whose columns point to the leaf levels of dimensions: column name to level.
    /// </summary>
    public interface IDimensionAttributable
    {
        ObservableCollection<KeyValuePair<string, DimensionLevel>> DimensionAttributes { get; set; }

        string GetColumnNameByDimensionLevel(DimensionLevel level)
        {
            return DimensionAttributes.FirstOrDefault(item => item.Value == level).Key;
        }
    }
}
