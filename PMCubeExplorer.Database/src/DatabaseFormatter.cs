/*
 * Holds the default SQL dialect used to build query text. Each virtual member returns one piece,
 * such as literal quoting, qualified column names, conditions, aliases, auto-id code or column
 * type names. A database-specific subclass overrides the pieces its dialect writes differently.
 * The condition and aggregation builders all go through FormatTableColumn, so overriding it
 * changes every qualified name they produce. GetDatabaseType maps a .NET type name to a column
 * type through the Type properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;

namespace PMCubeExplorer.Database
{
    public class DatabaseFormatter
    {
        /// <summary>
        /// These are the length and digit count used by TypeVarchar and TypeNumeric. TypeVarchar is
        /// not virtual, so the 255 limit holds for every subclass.
        /// </summary>
        private static readonly int DEFAULT_STRING_PRECISION = 255;
        private static readonly int DEFAULT_INT_PRECISION = 10;

        // General Formatting Tasks

        public virtual string StringMarker
        {
            get { return "'"; }
        }

        public virtual string SeparatorNewLine
        {
            get { return ",\n"; }
        }

        public virtual string Separator
        {
            get { return ", "; }
        }

        public virtual string NewLine
        {
            get { return "\n"; }
        }

        public virtual string Blank
        {
            get { return " "; }
        }

        public DatabaseFormatter()
        {
            
        }

        public virtual string FormatString(string text)
        {
            string marker = StringMarker;
            // Each marker inside the text is doubled, so O'Brien becomes 'O''Brien'. Null and
            // empty text both give two markers with nothing between, since concatenating null adds
            // nothing.
            string escaped = string.IsNullOrEmpty(text) || string.IsNullOrEmpty(marker) ? text : text.Replace(marker, marker + marker);
            return marker + escaped + marker;
        }

        /// <summary>
        /// The placeholder of a command parameter in the SQL text.
        /// </summary>
        public virtual string FormatParameter(string name)
        {
            return "@" + name;
        }

        public virtual string FormatTableColumn(string tableName, string columnName)
        {
            return tableName + "." + columnName;
        }

        public virtual string FormatTableName(string tableName)
        {
            return tableName;
        }

        public virtual string FormatEqualCondition(string tableName, string columnName, string value)
        {
            // The value is appended as given, so a text value must already be quoted, for instance
            // by FormatString.
            return FormatTableColumn(tableName, columnName) + " = " + value;
        }

        public virtual string FormatJoinCondition(string tableName1, string columnName1, string tableName2, string columnName2)
        {
            return FormatTableColumn(tableName1, columnName1) + " = " + FormatTableColumn(tableName2, columnName2);
        }

        public virtual string FormatInCondition(string tableName, string columnName, IEnumerable<string> values)
        {
            // Values are joined unquoted and the result ends in a blank: t, c and 'a', 'b' give
            // t.c IN ('a', 'b') followed by a space. An empty sequence gives t.c IN () .
            return FormatTableColumn(tableName, columnName) + " IN (" + string.Join(Separator, values) + ") ";
        }


        public virtual string FormatAggregationFunction(string tableName, string columnName, string aggregationFunction)
        {
            return aggregationFunction + "(" + FormatTableColumn(tableName, columnName) + ")";
        }

        public virtual string FormatAlias(string tableName, string columnName)
        {
            // Table and column make one identifier: event and name give alias___event_name_.
            return string.Format("alias___{0}_{1}_", tableName, columnName);
        }

        public virtual string FormatAlias(string tableName)
        {
            return string.Format("alias___{0}_", tableName);
        }

        public virtual string FormatCountEventsAlias()
        {
            // The count aliases begin with a blank so they can be appended straight after an
            // expression.
            return " AS alias_count_events";
        }

        public virtual string FormatCountCasesAlias()
        {
            return " AS alias_count_cases";
        }

        public virtual string FormatCountTableName()
        {
            return "alias_count_table";
        }

        public virtual string FormatCountTableAlias()
        {
            return " AS " + FormatCountTableName();
        }

        public virtual bool IsCountAliasRequired()
        {
            // This default, like CountResultType below, is something a dialect may change: whether
            // the count alias is required, and the .NET type that count results come back as.
            return true;
        }

        public virtual Type CountResultType()
        {
            return typeof (int);
        }

        /// <summary>
        /// The three auto-id flags default to false, and the matching code methods return empty
        /// strings. A dialect overrides the flag and the method for the way it generates ids.
        /// </summary>
        public virtual bool IsAutoIdImplementedAsConstraint { get { return false; } }

        public virtual bool IsAutoIdImplementedAsType { get { return false; } }

        public virtual bool IsAutoIdImplementedAsTrigger { get { return false; } }

        public virtual string AutoIdSqlCodeType()
        {
            return string.Empty;
        }

        public virtual string AutoIdSqlCodeConstraint()
        {
            return string.Empty;
        }

        public virtual string AutoIdSqlCodeTrigger(string tableName)
        {
            return string.Empty;
        }


        // Data Formatting

        public virtual string TypeNumeric
        {
            get { return "NUMERIC(" + DEFAULT_INT_PRECISION + ")"; }
        }

        public string TypeVarchar
        {
            get { return "VARCHAR(" + DEFAULT_STRING_PRECISION + ")"; }
        }

        public virtual string TypeTimeStamp
        {
            get { return "DATETIME"; }
        }

        public virtual string TypeBigInt
        {
            // DECIMAL(19) holds every Int64 value, the largest of which has 19 digits.
            get { return "DECIMAL(19)"; }
        }

        public virtual string TypeDouble
        {
            get { return "DOUBLE PRECISION"; }
        }

        public virtual string TypeBoolean
        {
            get { return "BOOLEAN"; }
        }

        public string GetDatabaseType(string type)
        {
            // The comparison is against Type.ToString(), so only full names such as System.String
            // match. C# aliases like string, nullable type names and null all reach the exception.
            if (type == typeof(System.String).ToString())
            {
                return TypeVarchar;
            }
            if (type == typeof(System.Int32).ToString())
            {
                return TypeNumeric;
            }
            if (type == typeof(System.DateTime).ToString())
            {
                return TypeTimeStamp;
            }
            if (type == typeof(System.Int64).ToString())
            {
                return TypeBigInt;
            }
            if (type == typeof(System.Double).ToString())
            {
                return TypeDouble;
            }
            if (type == typeof(System.Boolean).ToString())
            {
                return TypeBoolean;
            }
            throw new NotSupportedException("unsupported type: " + type);
        }

    }
}
