/*
 * Builds SQL text that returns the events behind one cell of a preview cube, plus COUNT(DISTINCT
 * ...) wrappers that count the cell's cases or events. Each public call clears the shared clause
 * lists and output dictionaries. CollectInformations then fills them from the cube's projection,
 * classifier, axes, filters and event aggregation levels, and AppendSubStatements writes them out
 * in SELECT, FROM, JOIN, WHERE, GROUP BY, HAVING, ORDER BY order. Joins start at the fact table
 * and go to the case and event tables. They then follow each needed dimension from the chosen
 * level down to its leaf, anchored on the fact table for case dimensions and on the event table
 * for the rest. Filter values become named parameters, and result aliases are mapped back to
 * attributes, so callers read these outputs after a call and before the next one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Database;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.OlapServer.Sql
{
    /// <summary>
    /// Keeps per-statement state in its properties, so one instance produces one statement at a
    /// time; each new call overwrites the lists and output dictionaries left by the previous one.
    /// </summary>
    public class SqlCreator3
    {

        // Metadata
        private MetadataContainer Metadata { get; set; }

        // Data cube
        private PreviewCube DataCube { get; set; }

        /// <summary>
        /// Clause fragments, already formatted for the database, that AppendSubStatements joins
        /// into the final statement text.
        /// </summary>
        private List<string> SelectColumnNames { get; set; }
        private List<string> WhereConditions { get; set; }
        private List<string> GroupByAttributeNames { get; set; }
        private List<string> HavingConditions { get; set; }
        private List<string> OrderByAttributeNames { get; set; }
        /// <summary>
        /// True when the cube aggregates events by dimension levels; it makes FormatSelectColumn
        /// wrap every selected column in an aggregation function.
        /// </summary>
        private bool IsEventAggregation { get; set; }

        /// <summary>
        /// Maps a joined table name to its ON condition; keying by name means each table is joined
        /// once, and the dictionary's enumeration order decides the order of the JOIN lines.
        /// </summary>
        private Dictionary<string, string> JoinTableToConditionMapping { get; set; }

        // Data selection (defines class vs. defines set)
        private IClassifier Classifier { get; set; }

        // data base formatter
        private DatabaseFormatter Formatter { get; set; }

        /// <summary>
        /// Map each select alias to the attribute it came from, split into case side and event
        /// side, so callers can interpret the result columns of the statement built last.
        /// </summary>
        public Dictionary<string, IAttribute> CaseAttributeAliases { get; private set; } //OUTPUT
        public Dictionary<string, IAttribute> EventAttributeAliases { get; private set; } //OUTPUT
        /// <summary>
        /// Parameter name (p0, p1, ...) to the converted filter value, to be bound together with
        /// the statement text returned by the same call.
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; } //OUTPUT: the filter values

        #region Constructors

        /// <summary>
        /// The formatter supplies all dialect-specific quoting and fragments; the classifier's
        /// attribute or dimension is always selected and joined by CollectInformations.
        /// </summary>
        public SqlCreator3(MetadataContainer metadata,
            PreviewCube dataCube, DatabaseFormatter formatter, IClassifier classifier)
        {
            Metadata = metadata;

            DataCube = dataCube;

            SelectColumnNames = new List<string>();
            WhereConditions = new List<string>();
            GroupByAttributeNames = new List<string>();
            HavingConditions = new List<string>();
            OrderByAttributeNames = new List<string>();

            JoinTableToConditionMapping = new Dictionary<string, string>();

            // Set here with a null check; CollectInformations recomputes it from the same list
            // before any column is formatted.
            IsEventAggregation = DataCube.EventAggregationLevels != null && DataCube.EventAggregationLevels.Count > 0;

            Formatter = formatter;

            CaseAttributeAliases = new Dictionary<string, IAttribute>();
            EventAttributeAliases = new Dictionary<string, IAttribute>();
            Parameters = new Dictionary<string, object>();

            Classifier = classifier;
        }
        #endregion

        #region SQL generation

        /// <summary>
        /// Builds the full statement for one cell. ClearLists must run first because every
        /// collection is shared with earlier calls; order=false leaves out the ORDER BY clause.
        /// </summary>
        public string GetEventLogSqlStatement(AbstractCell cell, bool order)
        {
            ClearLists();
            CollectInformations(cell);

            StringBuilder sb = new StringBuilder();
            AppendSubStatements(sb, order);
            return sb.ToString();
        }

        /// <summary>
        /// Writes the clauses in the order SQL requires; WHERE, GROUP BY and HAVING are omitted
        /// when their lists are empty, while SELECT, FROM and the JOINs are always written.
        /// </summary>
        private void AppendSubStatements(StringBuilder sb, bool order)
        {
            AppendSelectStatement(sb, SelectColumnNames);
            AppendFromStatement(sb);
            AppendJoinStatement(sb, JoinTableToConditionMapping);
            AppendWhereStatement(sb, WhereConditions);
            AppendGroupBy(sb, GroupByAttributeNames);
            AppendHavingStatement(sb, HavingConditions);

            if (order)
            {
                AppendOrderByStatement(sb, OrderByAttributeNames);
            }
        }

        
        /// <summary>
        /// Counts distinct case ids over the cell's event rows, so a case with several events is
        /// counted once.
        /// </summary>
        public string GetNumberOfCasesStatement(AbstractCell cell)
        {
            return CreateCountStatement(cell, Metadata.Cube.EventTable.CaseId);
        }


        /// <summary>
        /// Counts distinct event ids over the cell's event rows.
        /// </summary>
        public string GetNumberOfEventsStatement(AbstractCell cell)
        {
            return CreateCountStatement(cell, Metadata.Cube.EventTable.Id);
        }

        /// <summary>
        /// Wraps the cell's unordered event log as a derived table and counts distinct values of
        /// the given event-table column through its select alias. The alias is formatted from the
        /// event table name and the column, which matches the alias AddSelectColumnNames gives the
        /// Event ID and Case ID columns. The inner call clears and refills Parameters and the alias
        /// maps, so those outputs belong to the inner statement that this text embeds.
        /// </summary>
        private string CreateCountStatement(AbstractCell cell, string caseOrEventId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT COUNT( DISTINCT " + Formatter.FormatCountTableName());
            // The formatter decides whether the derived table's alias must qualify the column
            // alias, and so whether the dot is written.
            if (Formatter.IsCountAliasRequired())
            {
                sb.Append(".");
            }
            sb.Append(Formatter.FormatAlias(Metadata.Cube.EventTable.Name, caseOrEventId));
            sb.Append(")" + Formatter.FormatCountCasesAlias());
            // Ordering is left out of the inner statement because it does not change a count.
            sb.Append(" FROM (" + GetEventLogSqlStatement(cell, false) + ")" + Formatter.FormatCountTableAlias());

            return sb.ToString();
        }

        /// <summary>
        /// Fills every clause list from the cube in one pass. It decides which dimension levels and
        /// attributes to select and which dimension levels must be reachable by joins. It then
        /// builds the select columns, joins, filter predicates, cell coordinates, grouping and
        /// ordering. The select step must run before the ordering step, because
        /// AddOrderByColumnName looks up the alias maps that the select step fills.
        /// </summary>
        private void CollectInformations(AbstractCell cell)
        {
            // store lefmost dimension levels per defined dimension
            Dictionary<Dimension, DimensionLevel> currentDimensions = new Dictionary<Dimension, DimensionLevel>();
            //store selected attributes for class 
            HashSet<SimpleAttribute> currentAttributes = new HashSet<SimpleAttribute>();

            // extract dimension levels and attributes
            foreach (var pair in DataCube.ProjectionMap)
            {
                // Only selected projection entries count; a dimension is selected at its leaf
                // level, and a dimension selected twice would make Dictionary.Add throw.
                if (pair.IsSelected)
                {
                    if (pair.IsDimension)
                    {
                        Dimension dimension = (Dimension)pair.Attribute;
                        currentDimensions.Add(dimension, dimension.Root.GetLeafLevel());
                    }
                    else
                    {
                        currentAttributes.Add((SimpleAttribute)pair.Attribute);
                    }
                }
            }

            // additionally add dimension level or attribute of class 
            if (Classifier is SimpleAttributeClassifier)
            {
                // The classifier's attribute or dimension must be in the result even when the
                // projection left it out; any classifier that is not a SimpleAttributeClassifier
                // is cast to DimensionAttributeClassifier.
                SimpleAttributeClassifier simpleAttributeClassifier = (SimpleAttributeClassifier)Classifier;

                if (!currentAttributes.Contains(simpleAttributeClassifier.SimpleAttribute))
                {
                    currentAttributes.Add(simpleAttributeClassifier.SimpleAttribute);
                }
            }
            else
            {
                DimensionAttributeClassifier dimensionAttributeClassifier = (DimensionAttributeClassifier)Classifier;

                // A dimension classifier's dimension is selected at its leaf level unless the
                // projection already chose that dimension.
                if (!currentDimensions.Keys.Contains(dimensionAttributeClassifier.Dimension))
                {
                    currentDimensions.Add(dimensionAttributeClassifier.Dimension,
                        dimensionAttributeClassifier.Dimension.Root.GetLeafLevel());
                }
            }

            // An event aggregation level replaces the selected level of the same dimension, so
            // that dimension is read at the aggregation level; aggregation levels of unselected
            // dimensions are not added to the select list here.
            foreach (DimensionLevel targetLevel in DataCube.EventAggregationLevels)
            {
                if (currentDimensions.Keys.Contains(targetLevel.Dimension))
                {
                    currentDimensions.AddOrUpdate(targetLevel.Dimension, targetLevel);
                }
            }


            // list that represents all join tables used in select statement and as result
            // contains necessary joins
            Dictionary<Dimension, DimensionLevel> targetJoinLevels = new Dictionary<Dimension, DimensionLevel>();


            // add selected levels from cube
            if (DataCube.AxisX is DimensionLevel)
            {
                // The axis tables must be joined so the cell's coordinates can be filtered; an
                // axis that is not a DimensionLevel is joined at its leaf level. Both axes are
                // added with Add, so X and Y must belong to different dimensions.
                targetJoinLevels.Add(DataCube.AxisX.Dimension, (DimensionLevel)DataCube.AxisX);
            }
            else
            {
                targetJoinLevels.Add(DataCube.AxisX.Dimension, DataCube.AxisX.GetLeafLevel());
            }

            if (DataCube.AxisY is DimensionLevel)
            {
                targetJoinLevels.Add(DataCube.AxisY.Dimension, (DimensionLevel)DataCube.AxisY);
            }
            else
            {
                targetJoinLevels.Add(DataCube.AxisY.Dimension, DataCube.AxisY.GetLeafLevel());
            }

            // add detected dimension levels and attribute of class 
            foreach (DimensionLevel targetLevel in currentDimensions.Values)
            {
                // For a dimension already present, AddLevelIfNotIsChild keeps the higher of the
                // two levels, whose join chain reaches the leaf.
                AddLevelIfNotIsChild(targetJoinLevels, targetLevel);

            }

            // Aggregation levels need joins even when their dimension is not selected, because
            // their columns are used in GROUP BY.
            foreach (DimensionLevel attributeLevel in DataCube.EventAggregationLevels)
            {
                AddLevelIfNotIsChild(targetJoinLevels, attributeLevel);
            }

            if (Classifier is DimensionAttributeClassifier)
            {
                DimensionAttributeClassifier dimensionAttributeClassifier = (DimensionAttributeClassifier)Classifier;

                if (!targetJoinLevels.Keys.Contains(dimensionAttributeClassifier.Dimension))
                {
                    targetJoinLevels.Add(dimensionAttributeClassifier.Dimension,
                        dimensionAttributeClassifier.Dimension.Root.GetLeafLevel());
                }

            }

            // Dimension filters and event-dimension case filters name a dimension level, so that
            // level is joined into the main query too; attribute filters need no extra join
            // because their columns are on the case or event table.
            foreach (AbstractFilter filter in DataCube.Filters)
            {

                DimensionLevel variable = null;

                // test for dimension filters
                if (filter is DimensionFilter)
                {
                    DimensionFilter dimFilter = (DimensionFilter)filter;
                    variable = dimFilter.DimensionLevel;
                }
                else if (filter is EventDimensionCaseFilter)
                {
                    EventDimensionCaseFilter cf = (EventDimensionCaseFilter)filter;
                    variable = cf.Variable;
                }

                if (variable != null)
                {
                    AddLevelIfNotIsChild(targetJoinLevels, variable);
                }
            }

            // test for ordering


            if (Metadata.Cube.EventTable.OrderingAttribute is Dimension)
            {
                // Ordering by a dimension sorts on its leaf level's value column, so that leaf
                // table has to be joined.
                Dimension dim = (Dimension)Metadata.Cube.EventTable.OrderingAttribute;
                if (!targetJoinLevels.Keys.Contains(dim))
                {
                    targetJoinLevels.Add(dim, dim.Root.GetLeafLevel());
                }
            }


            ////// CREATE THE SELECT CLAUSE //////

            Dictionary<Dimension, AbstractDimensionLevel> dimAggregationLevelMapping = new Dictionary<Dimension, AbstractDimensionLevel>();
            foreach (DimensionLevel level in DataCube.EventAggregationLevels)
            {
                dimAggregationLevelMapping.Add(level.Dimension, level);
            }

            //Compute if aggregated query is required
            IsEventAggregation = DataCube.EventAggregationLevels.Count > 0;

            // Build select clause from the target join list
            foreach (DimensionLevel level in currentDimensions.Values)
            {
                // choose right case or event aliases
                AddSelectColumnNames(level.TableInfo.Name, level.TableInfo.Value, Metadata.Cube.CaseDimensions.Contains(level.Dimension)
                    ? CaseAttributeAliases
                    : EventAttributeAliases, level.Dimension);
            }

            // Attributes listed on the case table are qualified with the case table, and every
            // other attribute with the event table.
            foreach (SimpleAttribute attribute in currentAttributes)
            {
                if (Metadata.Cube.CaseTable.Attributes.Contains(attribute))
                {
                    AddSelectColumnNames(Metadata.Cube.CaseTable.Name, attribute.Name, CaseAttributeAliases, attribute);
                }
                else
                {
                    AddSelectColumnNames(Metadata.Cube.EventTable.Name, attribute.Name, EventAttributeAliases, attribute);
                }
            }

            // additionally add the case and event id from case and event table
            AddSelectColumnNames(Metadata.Cube.EventTable.Name,
                Metadata.Cube.EventTable.Id, EventAttributeAliases, new SimpleAttribute("Event ID") { Type = typeof(string).FullName });
            // The event id and case id are always selected under aliases built from the event
            // table name, because the count wrappers and ORDER BY refer to these aliases. Both are
            // typed as strings whatever their database type.
            AddSelectColumnNames(Metadata.Cube.EventTable.Name,
                Metadata.Cube.EventTable.CaseId, EventAttributeAliases, new SimpleAttribute("Case ID") { Type = typeof(string).FullName });


            ////// CREATE JOINS //////

            // create join from fact to case table (must always be existent for cases dimension)
            JoinTableToConditionMapping.Add(Metadata.Cube.CaseTable.Name,
                Formatter.FormatJoinCondition(Metadata.Cube.FactTable.Name, Metadata.Cube.FactTable.Id,
                Metadata.Cube.CaseTable.Name, Metadata.Cube.CaseTable.FactId));


            // create join from case to event table
            JoinTableToConditionMapping.Add(Metadata.Cube.EventTable.Name,
                Formatter.FormatJoinCondition(Metadata.Cube.CaseTable.Name, Metadata.Cube.CaseTable.Id,
                Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

            // create joins recursively
            foreach (Dimension dimension in targetJoinLevels.Keys)
            {
                // Case dimensions hang off the fact table and event dimensions off the event
                // table; the recursion inserts each chain into the shared join map starting from
                // the leaf.
                if (Metadata.Cube.CaseDimensions.Contains(dimension))
                {
                    CollectJoinsRecursively(targetJoinLevels[dimension], Metadata.Cube.FactTable, JoinTableToConditionMapping);
                }
                else
                {
                    CollectJoinsRecursively(targetJoinLevels[dimension], Metadata.Cube.EventTable, JoinTableToConditionMapping);
                }
            }

            ////// CREATE WHERE CLAUSE //////

            // create predicates for filters
            foreach (AbstractFilter filter in DataCube.Filters)
            {
                // Each filter becomes one predicate string; WhereConditions are later joined with
                // AND, so all filters must hold together.
                StringBuilder sb = new StringBuilder();

                if (filter is DimensionFilter)
                {
                    DimensionFilter dimensionFilter = (DimensionFilter)filter;

                    // Only values marked selected go into the IN list, compared on the level's id
                    // column.
                    IEnumerable<string> ids = dimensionFilter.DimensionLevel.Values.Where(val => val.IsSelected).Select(val => val.ID);
                    sb.Append(Formatter.FormatInCondition(dimensionFilter.DimensionLevel.TableInfo.Name, dimensionFilter.DimensionLevel.TableInfo.Id, ids));
                }
                else if (filter is SimpleAttributeFilter)
                {
                    SimpleAttributeFilter atFilter = (SimpleAttributeFilter)filter;
                    AttributedTableInfo attributeTable = GetTableInfoForSimpleAttribute(atFilter);
                    // The filter value is bound as a parameter converted to the attribute's type
                    // instead of being written into the text.
                    sb.Append(Formatter.FormatTableColumn(attributeTable.Name, atFilter.Variable.Name)).Append(" ").Append(atFilter.Operator.ToSql()).Append(" ").Append(AddParameter(atFilter.Variable, atFilter.Value));
                }
                else if (filter is EventDimensionCaseFilter)
                {
                    EventDimensionCaseFilter edcFilter = (EventDimensionCaseFilter)filter;

                    // For dimension case filters, any kind other than Exists is built as a Forall
                    // subquery.
                    if (edcFilter.Kind == FilterKind.Exists)
                    {
                        AppendExistSubquery(sb, edcFilter);
                    }
                    else
                    {
                        AppendForallSubquery(sb, edcFilter);
                    }
                }
                else if (filter is EventAttributeCaseFilter)
                {
                    EventAttributeCaseFilter eacFilter = (EventAttributeCaseFilter)filter;

                    // Kinds other than Exists and Forall are treated as aggregation kinds, whose
                    // ToSql gives the SQL function name used in HAVING.
                    if (eacFilter.Kind == FilterKind.Exists)
                    {
                        AppendExistSubquery(sb, eacFilter);
                    }
                    else if (eacFilter.Kind == FilterKind.Forall)
                    {
                        AppendForallSubquery(sb, eacFilter);
                    }
                    else
                    {
                        AppendAggregationSubquery(sb, eacFilter);
                    }
                }

                WhereConditions.Add(sb.ToString());
            }

            // add x-axis dimension from cube
            if (DataCube.AxisX is DimensionLevel)
            {
                DimensionLevel xLevel = (DimensionLevel)DataCube.AxisX;
                // Restricts rows to the cell: the axis level's id must equal the id of the cell's
                // X value. An axis that is not a DimensionLevel adds no condition here.
                WhereConditions.Add(Formatter.FormatEqualCondition(xLevel.TableInfo.Name, xLevel.TableInfo.Id, cell.ValueX.ID));
            }

            // add y-axis dimension from cube
            if (DataCube.AxisY is DimensionLevel)
            {
                DimensionLevel yLevel = (DimensionLevel)DataCube.AxisY;

                // Same restriction for the Y axis, using the id of the cell's Y value.
                WhereConditions.Add(Formatter.FormatEqualCondition(yLevel.TableInfo.Name, yLevel.TableInfo.Id, cell.ValueY.ID));
            }

            // With event aggregation, rows collapse to one per case and per combination of
            // aggregation-level values, and grouping on the case id keeps cases apart. Example: at
            // a Month aggregation level, two events of case 5 in the same month give one row.
            if (DataCube.EventAggregationLevels.Count > 0)
            {
                // add group by attributes
                GroupByAttributeNames.Add(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

                foreach (DimensionLevel attributeLevel in DataCube.EventAggregationLevels)
                {
                    GroupByAttributeNames.Add(Formatter.FormatTableColumn(attributeLevel.TableInfo.Name,
                        attributeLevel.TableInfo.Value));
                }
            }
            
            // Sorting first by the case id alias keeps each case's events together; the ordering
            // attribute then orders the events within a case.
            OrderByAttributeNames.Add(Formatter.FormatAlias(Metadata.Cube.EventTable.Name,
                Metadata.Cube.EventTable.CaseId));

            // A simple ordering attribute is a column of the event table; any other ordering
            // attribute is treated as a Dimension and sorted by its leaf level's value column.
            if (Metadata.Cube.EventTable.OrderingAttribute is SimpleAttribute)
            {
                AddOrderByColumnName(Metadata.Cube.EventTable.Name,
                (((SimpleAttribute)Metadata.Cube.EventTable.OrderingAttribute).Name));
            }
            else
            {
                Dimension orderingDimension = Metadata.Cube.EventTable.OrderingAttribute as Dimension;
                DimensionLevel leafLevel = orderingDimension.Root.GetLeafLevel();
                AddOrderByColumnName(leafLevel.TableInfo.Name,
                    leafLevel.TableInfo.Value);
            }
        }

        /// <summary>
        /// Determines insert tableinfo for a simple attribute
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private AttributedTableInfo GetTableInfoForSimpleAttribute(SimpleAttributeFilter filter)
        {
            // Any attribute not listed on the case table is looked up on the event table.
            if (Metadata.Cube.CaseTable.Attributes.Contains(filter.Variable))
            {
                return Metadata.Cube.CaseTable;
            }
            else
            {
                return Metadata.Cube.EventTable;
            }
        }

        /// <summary>
        /// Keeps one level per dimension. If the stored level IsChildOf the new one, the new level
        /// replaces it, so the higher level's chain down to the leaf is joined. Example: with
        /// levels A above B above leaf C, storing B and then passing A leaves A; passing C after
        /// that keeps A.
        /// </summary>
        private static void AddLevelIfNotIsChild(Dictionary<Dimension, DimensionLevel> targetJoinLevels, DimensionLevel targetLevel)
        {
            if (targetJoinLevels.Keys.Contains(targetLevel.Dimension))
            {
                // already contained, test if greater than the contained one
                if (targetJoinLevels[targetLevel.Dimension].IsChildOf(targetLevel))
                {
                    // needed level replaces the other one
                    targetJoinLevels.AddOrUpdate(targetLevel.Dimension, targetLevel);
                }
            }
            else
            {
                targetJoinLevels.Add(targetLevel.Dimension, targetLevel);
            }
        }

        /// <summary>
        /// Adds one event-table predicate for each SimpleAttributeFilter in the sequence and skips
        /// every other filter type; values become parameters in the same way as the main filters.
        /// </summary>
        private void CollectAdditionalEventFilters(IEnumerable<AbstractFilter> filters)
        {
            foreach (AbstractFilter filter in filters)
            {
                if (filter is SimpleAttributeFilter)
                {
                    SimpleAttributeFilter saf = (SimpleAttributeFilter)filter;

                    StringBuilder sb = new StringBuilder();

                    sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, saf.Variable.Name)).Append(Formatter.Blank)
                        .Append(saf.Operator.ToSql()).Append(Formatter.Blank).Append(AddParameter(saf.Variable, saf.Value));

                    WhereConditions.Add(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Case-side variant. Simple attribute filters compare case-table columns, event case
        /// filters become the same case-id subqueries as in CollectInformations, and any other
        /// filter type throws.
        /// </summary>
        private void CollectAdditionalCaseFilters(IEnumerable<AbstractFilter> filters)
        {
            foreach (AbstractFilter filter in filters)
            {
                StringBuilder sb = new StringBuilder();

                if (filter is SimpleAttributeFilter)
                {
                    SimpleAttributeFilter saf = (SimpleAttributeFilter)filter;

                    sb.Append(Formatter.FormatTableColumn(Metadata.Cube.CaseTable.Name, saf.Variable.Name))
                        .Append(" ").Append(saf.Operator.ToSql()).Append(" ").Append(AddParameter(saf.Variable, saf.Value));
                }
                else if (filter is EventAttributeCaseFilter)
                {
                    EventAttributeCaseFilter eacFilter = (EventAttributeCaseFilter)filter;

                    if (eacFilter.Kind == FilterKind.Exists)
                    {
                        AppendExistSubquery(sb, eacFilter);
                    }
                    else if (eacFilter.Kind == FilterKind.Forall)
                    {
                        AppendForallSubquery(sb, eacFilter);
                    }
                    else
                    {
                        AppendAggregationSubquery(sb, eacFilter);
                    }
                }
                else if (filter is EventDimensionCaseFilter)
                {
                    EventDimensionCaseFilter edcFilter = (EventDimensionCaseFilter)filter;

                    if (edcFilter.Kind == FilterKind.Exists)
                    {
                        AppendExistSubquery(sb, edcFilter);
                    }
                    else
                    {
                        AppendForallSubquery(sb, edcFilter);
                    }
                }
                else
                {
                    throw new Exception("Unexpected type: " + filter.GetType().ToString());
                }
             
                WhereConditions.Add(sb.ToString());
            }
        }

        /// <summary>
        /// Matches cases that have at least one event whose attribute satisfies the filter, as case
        /// id IN (SELECT DISTINCT case id FROM event table WHERE column op parameter).
        /// </summary>
        private void AppendExistSubquery(StringBuilder sb, EventAttributeCaseFilter filter = null)
        {
            // simple variant: check if attribute of a case
            // that appears inside an event, e.g. EXISTS(SELECT x FROM event where y)

            // append select statement
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            sb.Append("SELECT DISTINCT ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));
            
            // append [case] in from clause
            sb.Append(" FROM ").Append(Formatter.FormatTableName(Metadata.Cube.EventTable.Name));

            // append where clause
            sb.Append(" WHERE ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" ").Append(filter.Operator.ToSql()).Append(" ").Append(AddParameter(filter.Variable, filter.Value));

            sb.Append(")");
        }

        /// <summary>
        /// Same shape as the attribute variant, but the subquery joins from the event table up to
        /// the filter's level and compares that level's id with the filter value's id, which is
        /// written into the text rather than bound.
        /// </summary>
        private void AppendExistSubquery(StringBuilder sb, EventDimensionCaseFilter filter)
        {
            // intermediate complexity: check if dimensionlevel of a case
            // that appears inside an event, e.g. EXISTS(SELECT x FROM event JOIN caseTable ON y WHERE z)

            // append select statement
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            sb.Append("SELECT DISTINCT ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

            // append [case] in from clause
            sb.Append(" FROM ").Append(Formatter.FormatTableName(Metadata.Cube.EventTable.Name));

            // collect joins recursively
            Dictionary<string, string> joinMap = new Dictionary<string,string>();
            // A fresh join map keeps these joins inside the subquery, apart from the outer query's
            // joins.
            CollectJoinsRecursively(filter.Variable, Metadata.Cube.EventTable, joinMap);

            // append joins
            foreach (string table in joinMap.Keys)
            {
                sb.Append(" JOIN ").Append(table).Append(" ON ").Append(joinMap[table]);
            }

            // append where clause
            sb.Append(" WHERE ").Append(Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)). 
                Append(" ").Append(filter.Operator.ToSql()).Append(" ").Append(filter.Value.ID);

            sb.Append(")");
        }

        /// <summary>
        /// Matches cases where no event fails the condition. The subquery collects cases with some
        /// event where the condition is false or the column is NULL, and NOT IN removes those
        /// cases. SQL gives NOT higher precedence than OR, so the WHERE reads (NOT condition) OR
        /// column IS NULL. Example with filter = 'x': a case with events 'x','x' stays, and one
        /// with 'x',NULL is dropped.
        /// </summary>
        private void AppendForallSubquery(StringBuilder sb, EventAttributeCaseFilter filter)
        {
            // simple variant: check if attribute of a case
            // that appears inside an event, e.g. FORALL(SELECT x FROM event WHERE y)

            // append select statement
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" NOT IN (");
            sb.Append("SELECT DISTINCT ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

            // append [case] in from clause
            sb.Append(" FROM ").Append(Formatter.FormatTableName(Metadata.Cube.EventTable.Name)).Append(" WHERE NOT ");

            // append where clause
            // additional NULL check necessary because following the 3-value logic:
            // if there is a null field r.caseattribute = 'x' results in false, and NOT false results in false
            // and in the formal way in our case it must be true because of the fullfilled forall operator explained by the script
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" ");
            sb.Append(filter.Operator.ToSql()).Append(" ").Append(AddParameter(filter.Variable, filter.Value));
            sb.Append(" OR ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" IS NULL");

            sb.Append(")");
        }

        /// <summary>
        /// Dimension variant of the Forall filter. The subquery joins the event table to the filter
        /// level's chain and collects cases with an event whose level id fails the comparison or is
        /// NULL; as in the Exists variant, the value id is written inline.
        /// </summary>
        private void AppendForallSubquery(StringBuilder sb, EventDimensionCaseFilter filter)
        {
            // simple variant: check if attribute of a case
            // that appears inside an event, e.g. FORALL(SELECT x FROM event WHERE y)

            // append select statement
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" NOT IN (");
            sb.Append("SELECT DISTINCT ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

            // append [case] in from clause
            sb.Append(" FROM ").Append(Formatter.FormatTableName(Metadata.Cube.EventTable.Name));

            // collect joins recursively
            Dictionary<string, string> joinMap = new Dictionary<string, string>();
            CollectJoinsRecursively(filter.Variable, Metadata.Cube.EventTable, joinMap);

            // append joins
            foreach (string table in joinMap.Keys)
            {
                sb.Append(" JOIN ").Append(table).Append(" ON ").Append(joinMap[table]);
            }

            // append where clause
            sb.Append(" WHERE NOT ").Append(Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)).Append(" ");
            sb.Append(filter.Operator.ToSql()).Append(" ").Append(filter.Value.ID);
            sb.Append(" OR ").Append(Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)).Append(" IS NULL");
            sb.Append(")");
        }

        /// <summary>
        /// Selects cases whose events, grouped by case id, pass HAVING function(column) op
        /// parameter, with the function name taken from the filter kind. Example: values 2 and 3
        /// average 2.5. For Average the parameter is converted to double, so a value such as "2.5"
        /// still converts for an integer column; other kinds use the attribute's type.
        /// </summary>
        private void AppendAggregationSubquery(StringBuilder sb, EventAttributeCaseFilter filter)
        {           
            // [caseid] IN
            sb.Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            
            // Select caseid FROM event
            sb.Append("SELECT DISTINCT ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId));

            // append [case] in from clause
            sb.Append(" FROM ").Append(Formatter.FormatTableName(Metadata.Cube.EventTable.Name));

            // GROUP BY caseid HAVING
            sb.Append(" GROUP BY ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, Metadata.Cube.EventTable.CaseId)).Append(" HAVING ");

            // aggregation function (event attr)
            sb.Append(filter.Kind.ToSql()).Append("( ").Append(Formatter.FormatTableColumn(Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(") ");

            // operator value (an average of whole numbers may have a fraction)
            sb.Append(filter.Operator.ToSql()).Append(" ").Append(AddParameter(filter.Variable, filter.Value, filter.Kind == FilterKind.Average ? typeof(double) : null));

            sb.Append(")");
        }

        /// <summary>
        /// Fills tableToConditionMapping with the joins that reach level from the anchor table. It
        /// first walks down the first child of each level to the leaf and joins the leaf's id to
        /// the anchor's column for that level. On the way back up it joins each level's id to its
        /// child's foreign key, so keys are inserted leaf first. An inner level whose table is
        /// already a key makes Dictionary.Add throw, and the anchor must be an AbstractTableInfo
        /// for its name to be read.
        /// </summary>
        private void CollectJoinsRecursively(DimensionLevel level, IDimensionAttributable dimensionAttributable, Dictionary<string, string> tableToConditionMapping)
        {
            // check children (go to leaf level)
            if (level.Children.Count > 0)
            {
                // go to first child (join the same way as we select it)
                DimensionLevel child = level.Children[0];

                // add joins ancestors
                CollectJoinsRecursively(child, dimensionAttributable, tableToConditionMapping);

                // add join of current level
                tableToConditionMapping.Add(level.TableInfo.Name,
                    Formatter.FormatJoinCondition(level.TableInfo.Name, level.TableInfo.Id,
                    child.TableInfo.Name, child.TableInfo.ForeignKeyToParentTable));
            }
            else
            {
                // no children, `level` is leaf => is already contained?
                // check if is already contained (may have been contained by another dimension)
                if (!tableToConditionMapping.ContainsKey(level.TableInfo.Name))
                {
                    // get column name to join 
                    string attributeName = dimensionAttributable.GetColumnNameByDimensionLevel(level);

                    // create join on event log / fact table
                    tableToConditionMapping.Add(level.TableInfo.Name,
                        Formatter.FormatJoinCondition(level.TableInfo.Name, level.TableInfo.Id,
                        (dimensionAttributable as AbstractTableInfo).Name, attributeName));
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Columns are joined with the formatter's separator; after CollectInformations the list
        /// always holds at least the event id and case id columns.
        /// </summary>
        private void AppendSelectStatement(StringBuilder sb, List<string> columnNames)
        {
            sb.Append("SELECT ");
            sb.Append(string.Join(Formatter.SeparatorNewLine, columnNames));
            sb.Append(Formatter.NewLine);
        }

        private void AppendFromStatement(StringBuilder sb)
        {
            sb.Append("FROM ");
            sb.Append(Formatter.FormatTableName(Metadata.Cube.FactTable.Name));
            sb.Append(Formatter.NewLine);
        }

        /// <summary>
        /// Each ON condition must refer to tables already named, which is why the fact table is the
        /// FROM table and the case table is joined before the event table and the dimension chains.
        /// </summary>
        private void AppendJoinStatement(StringBuilder sb, Dictionary<string, string> JoinTableToConditionMapping)
        {
            foreach (string tableName in JoinTableToConditionMapping.Keys)
            {
                sb.Append("JOIN ").Append(tableName).Append(" ON ").Append(JoinTableToConditionMapping[tableName]).Append(Formatter.NewLine);
            }
        }

        /// <summary>
        /// Predicates are joined with AND on separate lines; an empty list writes no WHERE keyword
        /// at all.
        /// </summary>
        private void AppendWhereStatement(StringBuilder sb, List<string> conjunctivePredicates)
        {
            if (conjunctivePredicates.Count > 0)
            {
                sb.Append("WHERE ");
                sb.Append(string.Join("\n AND ", conjunctivePredicates));
                sb.Append(Formatter.NewLine);
            }
        }

        private void AppendGroupBy(StringBuilder sb, List<string> attributeNames)
        {
            if (attributeNames.Count > 0)
            {
                sb.Append("GROUP BY ");
                sb.Append(string.Join(Formatter.SeparatorNewLine, attributeNames));
                sb.Append(Formatter.NewLine);
            }
        }

        /// <summary>
        /// Same layout as WHERE; an empty list writes no HAVING clause.
        /// </summary>
        private void AppendHavingStatement(StringBuilder sb, List<string> conjunctivePredicates)
        {
            if (conjunctivePredicates.Count > 0)
            {
                sb.Append("HAVING ");
                sb.Append(string.Join("\n AND ", conjunctivePredicates));
                sb.Append(Formatter.NewLine);
            }
        }

        /// <summary>
        /// Writes ORDER BY unconditionally; CollectInformations always adds the case id, so the
        /// list is not empty after a collection.
        /// </summary>
        private void AppendOrderByStatement(StringBuilder sb, List<string> attributeNames)
        {
            sb.Append("ORDER BY ");
            sb.Append(string.Join(Formatter.SeparatorNewLine, attributeNames));
            sb.Append(Formatter.NewLine);
        }

        /// <summary>
        /// Resets all per-statement state, including the public outputs, so the aliases and
        /// parameters of an earlier statement are gone once the next one starts.
        /// </summary>
        private void ClearLists()
        {
            SelectColumnNames.Clear();
            WhereConditions.Clear();
            GroupByAttributeNames.Clear();
            HavingConditions.Clear();
            OrderByAttributeNames.Clear();
            JoinTableToConditionMapping.Clear();
            CaseAttributeAliases.Clear();
            EventAttributeAliases.Clear();
            Parameters.Clear();
        }

        /// <summary>
        /// Selects a column under an alias built from its table and column and records which
        /// attribute the alias stands for. Dictionary.Add throws ArgumentException if the same
        /// table and column are selected twice within one statement.
        /// </summary>
        private void AddSelectColumnNames(string tableName, string columnName, Dictionary<string, IAttribute> aliasMap,
            IAttribute originalAttribute)
        {
            string selectColumnName = FormatSelectColumn(tableName, columnName);

            aliasMap.Add(Formatter.FormatAlias(tableName, columnName), originalAttribute);

            selectColumnName += " AS " + Formatter.FormatAlias(tableName, columnName);
            SelectColumnNames.Add(selectColumnName);
        }

        /// <summary>
        /// Without aggregation the column is only qualified with its table. With aggregation every
        /// selected column is wrapped, because only the case id and the aggregation-level columns
        /// are grouped. Event-table columns use the function configured for that column name; other
        /// tables and unconfigured columns fall back to DefaultAggregationFuntions.Default.
        /// </summary>
        private string FormatSelectColumn(string tableName, string columnName)
        {
            if (IsEventAggregation)
            {
            
                string aggregationFunction = null;

                if (tableName == Metadata.Cube.EventTable.Name)
                {
                    aggregationFunction = GetAggregationFunction(columnName);
                }

                return
                    Formatter.FormatAggregationFunction(tableName, columnName, aggregationFunction ?? DefaultAggregationFuntions.Default);
            }
            else
            {
                return Formatter.FormatTableColumn(tableName, columnName);
            }
        }

        /// <summary>
        /// Orders by the column's alias where it is selected, else by the column itself (the
        /// ordering attribute may be left out of the projection).
        /// </summary>
        private void AddOrderByColumnName(string tableName, string columnName)
        {
            string alias = Formatter.FormatAlias(tableName, columnName);
            // Under event aggregation, a column that is not selected goes through
            // FormatSelectColumn and is also wrapped in an aggregate.
            OrderByAttributeNames.Add(CaseAttributeAliases.ContainsKey(alias) || EventAttributeAliases.ContainsKey(alias) ? alias : FormatSelectColumn(tableName, columnName));
        }

        /// <summary>
        /// Adds a filter's value as a parameter of the attribute's type (or of the given type) and
        /// returns its placeholder.
        /// </summary>
        private string AddParameter(SimpleAttribute attribute, string value, Type type = null)
        {
            // Names count up from the number of parameters already added, so the first is p0 and
            // the next p1; ClearLists restarts the numbering. Conversion uses the invariant
            // culture, so "1.5" parses as one and a half on any machine. attribute.Type must be a
            // type name that Type.GetType can resolve, such as System.String.
            string name = "p" + Parameters.Count;
            Parameters.Add(name, Convert.ChangeType(value, type ?? Type.GetType(attribute.Type), CultureInfo.InvariantCulture));
            return Formatter.FormatParameter(name);
        }

        /// <summary>
        /// Returns the function of the first configured entry whose attribute name equals the
        /// column name, or null when none matches, which makes FormatSelectColumn use the default.
        /// </summary>
        private string GetAggregationFunction(string attribute)
        {
            foreach(KeyValuePair<SimpleAttribute, string> pair in Metadata.Cube.EventTable.AggregationFunctions)
            {
                if (pair.Key.Name == attribute)
                {
                    return pair.Value;
                }
            }

            return null;
        }

        #endregion
    }
}
