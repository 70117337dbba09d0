using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The root of a dimension: no table, and one value "All" that stands for every value.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AllLevel : AbstractDimensionLevel
    {
        public AllLevel()
        {
            Name = "All";
            Values.Add(new DimensionLevelValue { Value = "All" });
        }
    }
}
