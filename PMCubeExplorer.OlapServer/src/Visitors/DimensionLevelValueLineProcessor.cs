/*
 * Turns each row a database reader supplies into a DimensionLevelValue for one dimension level,
 * using that level's table column names, and appends the results in row order.
 */
using System.Collections.ObjectModel;
using System.Data.Common;
using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.OlapServer.Visitors
{
    public class DimensionLevelValueLineProcessor : IDataLineProcessor
    {
        private DimensionLevel Level{ get; set; }
        public ObservableCollection<DimensionLevelValue> Values { get; private set; }

        public DimensionLevelValueLineProcessor(DimensionLevel level)
        {
            Level = level;
            Values = new ObservableCollection<DimensionLevelValue>();
        }

        public void ProcessLine(DbDataReader reader)
        {
            var value = new DimensionLevelValue();

            // Columns are looked up by the names in Level.TableInfo, so the query must select the
            // Id, Description and Value columns; a DBNull cell becomes an empty string through
            // ToString.
            value.ID = reader[Level.TableInfo.Id].ToString();
            value.Description = reader[Level.TableInfo.Description].ToString();
            value.Value = reader[Level.TableInfo.Value].ToString();

            Values.Add(value);
        }
    }
}
