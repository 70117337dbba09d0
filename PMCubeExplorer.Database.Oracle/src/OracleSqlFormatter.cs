/*
 * Adapts generic SQL generation to Oracle. It covers colon-prefixed parameters, alias truncation,
 * count queries with no alias or table name, Decimal count results, and Oracle column types. It
 * also provides a sequence-plus-trigger script that gives a table's id column automatic values.
 */
using System;
using System.Linq;
using System.Text;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.Database.Oracle
{
    class OracleSqlFormatter : DatabaseFormatter
    {
        /// <summary>
        /// This field is public, static and writable, so changing it affects every formatter
        /// instance at once.
        /// </summary>
        public static int MaxIdentifierLength = 30;

        public override string FormatParameter(string name)
        {
            // For example, "caseId" becomes ":caseId", which is Oracle's bind-variable form.
            return ":" + name;
        }

        public override string FormatAlias(string tableName, string columnName)
        {
            string alias = base.FormatAlias(tableName, columnName);
            // A 34-character alias keeps only its first 30 characters. Shorter aliases come back
            // unchanged.
            if (alias.Length > OracleSqlFormatter.MaxIdentifierLength)
                return alias.Substring(0, OracleSqlFormatter.MaxIdentifierLength);
            return alias;
        }

        /// <summary>
        /// Formats count cases so Oracle doesn't require an alias
        /// </summary>
        public override string FormatCountCasesAlias()
        {
            return string.Empty;
        }
        /// <summary>
        /// Formats count events so Oracle doesn't require an alias
        /// </summary>
        public override string FormatCountEventsAlias()
        {
            return string.Empty;
        }
        /// <summary>
        /// Formats count table so Oracle doesn't require an alias
        /// </summary>
        public override string FormatCountTableAlias()
        {
            return string.Empty;
        }
        public override string FormatCountTableName()
        {
            return string.Empty;
        }
        public override bool IsCountAliasRequired()
        {
            return false;
        }
        public override Type CountResultType()
        {
            // Oracle returns COUNT results as NUMBER, which the managed Oracle client reads as
            // Decimal.
            return typeof(Decimal);
        }

        public override string TypeTimeStamp
        {
            get { return "TIMESTAMP"; }
        }

        /// <summary>
        /// Oracle SQL has no BOOLEAN column type before 23ai.
        /// </summary>
        public override string TypeBoolean
        {
            get { return "NUMBER(1)"; }
        }

        public override bool IsAutoIdImplementedAsTrigger
        {
            // True tells callers that automatic ids come from the script built by
            // AutoIdSqlCodeTrigger.
            get { return true; }
        }
        public override string AutoIdSqlCodeTrigger(string tableName)
        {
            StringBuilder builder = new StringBuilder();
            // For example, tableName "events" creates sequence seq_events and trigger trig_events,
            // which copies seq_events.NEXTVAL into :new.id before each inserted row. The table
            // therefore needs an id column.
            builder.Append("CREATE SEQUENCE seq_").Append(tableName).Append(";\n");
            builder.Append("CREATE OR REPLACE TRIGGER ").Append("trig_").Append(tableName).Append("\n");
            builder.Append("BEFORE INSERT ON ").Append(tableName).Append("\n");
            builder.Append("FOR EACH ROW\n");
            builder.Append("BEGIN\n");
            builder.Append("SELECT seq_").Append(tableName).Append(".NEXTVAL\n");
            builder.Append("INTO :new.id\n");
            builder.Append("FROM dual;\n");
            builder.Append("END;\n");
            // The script holds two statements. The sequence ends with a semicolon, and the
            // trigger's PL/SQL block ends with a lone slash, as SQL*Plus-style scripts do.
            builder.Append("/");
            return builder.ToString();
        }
    }
}
