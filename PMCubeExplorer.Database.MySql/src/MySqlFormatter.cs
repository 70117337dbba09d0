using System;

namespace PMCubeExplorer.Database.MySql
{
    public class MySqlFormatter : DatabaseFormatter
    {
        /// <summary>
        /// AUTO_INCREMENT needs an integer column; NUMERIC(10) is refused.
        /// </summary>
        public override string TypeNumeric
        {
            get { return "INTEGER"; }
        }

        /// <summary>
        /// CAST (as the ETL scripts use it) knows DOUBLE only.
        /// </summary>
        public override string TypeDouble
        {
            get { return "DOUBLE"; }
        }

        /// <summary>
        /// CAST knows no BOOLEAN; the staged "true" and "false" are kept as text.
        /// </summary>
        public override string TypeBoolean
        {
            get { return TypeVarchar; }
        }

        /// <summary>
        /// COUNT returns BIGINT.
        /// </summary>
        public override Type CountResultType()
        {
            return typeof(long);
        }

        public override bool IsAutoIdImplementedAsConstraint
        {
            get { return true; }
        }

        /// <summary>
        /// Only consulted when IsAutoIdImplementedAsConstraint is true, as it always is here.
        /// </summary>
        public override string AutoIdSqlCodeConstraint()
        {
            return "AUTO_INCREMENT";
        }
    }
}
