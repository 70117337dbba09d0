using System.Collections.Generic;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// A column list that starts empty, so callers can add columns without a null check.
    /// </summary>
    public class BravobexSchema
    {
        public List<BravobexColumn> Columns { get; set; }

        public BravobexSchema()
            : base()
        {
            this.Columns = new List<BravobexColumn>();
        }
    }
}
