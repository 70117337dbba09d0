namespace PMCubeExplorer.Database.MySql
{
    public class MySqlFormatter : DatabaseFormatter
    {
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
