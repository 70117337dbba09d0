using System;

namespace PMCubeExplorer.Database.PostgreSql
{
    /// <summary>
    /// PostgreSQLのフォーマットを行うクラスです。
    /// </summary>
    public class PostgreSqlFormatter : DatabaseFormatter
    {
        #region IDatabaseStatement メンバ

        /// <summary>
        /// 構文として指定しない場合の値を取得する
        /// </summary>
        public override bool IsAutoIdImplementedAsType
        {
            // True means the auto-increment key is written as a column type instead of an extra
            // clause.
            get { return true; }
        }

        /// <summary>
        /// 構文として指定しない場合の値の型
        /// </summary>
        public override string AutoIdSqlCodeType()
        {
            // SERIAL makes an integer column whose values come from a sequence.
            return "SERIAL";
        }
        #endregion

        /// <summary>
        /// Same type as the SERIAL ids that the keys refer to.
        /// </summary>
        public override string TypeNumeric
        {
            get { return "INTEGER"; }
        }

        public override string TypeTimeStamp
        {
            get { return "TIMESTAMP"; }
        }

        /// <summary>
        /// COUNT returns bigint.
        /// </summary>
        public override Type CountResultType()
        {
            return typeof(long);
        }
    }
}
