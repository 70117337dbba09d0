/*
 * Builds SQL text for one cell of a case/event cube: an event-log query that lists the events
 * behind the cell, and count queries that wrap it to count distinct cases or events. Each build
 * first clears all clause state. The Collect methods then walk the metadata and the data
 * selection, filling select columns, join conditions keyed by table, WHERE predicates, GROUP BY
 * and ORDER BY entries. Finally the Append methods concatenate those lists in SQL clause order.
 * The DatabaseFormatter supplies every dialect-specific fragment, and the public alias maps record
 * which result alias belongs to which case or event attribute or dimension in the latest
 * statement.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace PMCubeExplorer.OlapServer.Sql
{
    /// <summary>
    /// Every build method resets and refills the same instance lists and alias maps, so one
    /// instance produces one statement at a time and the alias maps describe only the most recently
    /// built statement.
    /// </summary>
    public class SqlCreator2
    {
        #region Properties

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        private MetadataContainer Metadata { get; set; }
        /// <summary>
        /// Gets the data selection.
        /// </summary>
        /// <value>
        /// The data selection.
        /// </value>
        private DataSelectionModel DataSelection { get; set; }
        /// <summary>
        /// Gets the select column names.
        /// </summary>
        /// <value>
        /// The select column names.
        /// </value>
        private List<string> SelectColumnNames { get; set; }
        /// <summary>
        /// Gets the where conditions.
        /// </summary>
        /// <value>
        /// The where conditions.
        /// </value>
        private List<string> WhereConditions { get; set; }
        /// <summary>
        /// Gets the group by attribute names.
        /// </summary>
        /// <value>
        /// The group by attribute names.
        /// </value>
        private List<string> GroupByAttributeNames { get; set; }
        /// <summary>
        /// Gets the having conditions.
        /// </summary>
        /// <value>
        /// The having conditions.
        /// </value>
        private List<string> HavingConditions { get; set; }
        /// <summary>
        /// Gets the order by attribute names.
        /// </summary>
        /// <value>
        /// The order by attribute names.
        /// </value>
        private List<string> OrderByAttributeNames { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is event aggregation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is event aggregation; otherwise, <c>false</c>.
        /// </value>
        private bool IsEventAggregation { get; set; }
        /// <summary>
        /// Gets the join table to condition mapping.
        /// </summary>
        /// <value>
        /// The join table to condition mapping.
        /// </value>
        private Dictionary<string, string> JoinTableToConditionMapping { get; set; }
        /// <summary>
        /// Gets the formatter.
        /// </summary>
        /// <value>
        /// The formatter.
        /// </value>
        private DatabaseFormatter Formatter { get; set; }
        /// <summary>
        /// Gets the case attribute aliases.
        /// </summary>
        /// <value>
        /// The case attribute aliases.
        /// </value>
        public Dictionary<string, string> CaseAttributeAliases { get; private set; }
        /// <summary>
        /// Gets the event attribute aliases.
        /// </summary>
        /// <value>
        /// The event attribute aliases.
        /// </value>
        public Dictionary<string, string> EventAttributeAliases { get; private set; }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlCreator2" /> class.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="dataSelection">The data selection.</param>
        /// <param name="formatter">The formatter.</param>
        public SqlCreator2(MetadataContainer metadata, DataSelectionModel dataSelection, DatabaseFormatter formatter)
        {
            this.Metadata = metadata;
            this.DataSelection = dataSelection;
            this.SelectColumnNames = new List<string>();
            this.WhereConditions = new List<string>();
            this.GroupByAttributeNames = new List<string>();
            this.HavingConditions = new List<string>();
            this.OrderByAttributeNames = new List<string>();
            this.JoinTableToConditionMapping = new Dictionary<string, string>();
            // Decided once here. When true, every projected column is wrapped in an aggregation
            // function and a GROUP BY is emitted; later changes to EventAggregationLevels on the
            // selection are not picked up.
            this.IsEventAggregation = this.DataSelection.EventAggregationLevels != null && this.DataSelection.EventAggregationLevels.Count > 0;
            this.Formatter = formatter;
            // Both maps go from the formatted column alias to the attribute or dimension name it
            // stands for; they are refilled by each build and read by callers afterwards.
            this.CaseAttributeAliases = new Dictionary<string, string>();
            this.EventAttributeAliases = new Dictionary<string, string>();
        }

        #endregion //Constructor

        #region Creation Methods

        /// <summary>
        /// Creates the query statement.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="order">Whether an ORDER BY clause is appended.</param>
        /// <returns></returns>
        public string GetEventLogSqlStatement(Cell cell, bool order)
        {
            // Clearing first matters because every Collect method appends. Without it, the static
            // case and event joins would be added again, and Dictionary.Add would throw
            // ArgumentException for the tables already present.
            this.ClearLists();
            this.CollectInformations(cell);

            var sb = new StringBuilder();
            // Passing order as false leaves ORDER BY out, which is how the count statements embed
            // this query.
            this.AppendSubStatements(sb,order);

            return sb.ToString();
        }

        /// <summary>
        /// Clauses follow SQL syntax order: SELECT, FROM, JOIN, WHERE, GROUP BY, HAVING, then the
        /// optional ORDER BY; empty WHERE, GROUP BY and HAVING lists produce no text at all.
        /// </summary>
        private void AppendSubStatements(StringBuilder sb, bool order)
        {
            this.AppendSelectStatement(sb, this.SelectColumnNames);
            this.AppendFromStatement(sb);
            this.AppendJoinStatement(sb, this.JoinTableToConditionMapping);
            this.AppendWhereStatement(sb, WhereConditions);
            this.AppendGroupBy(sb, this.GroupByAttributeNames);
            this.AppendHavingStatement(sb, this.HavingConditions);
            if (order)
            {
                this.AppendOrderByStatement(sb, this.OrderByAttributeNames);
            }
        }

        /// <summary>
        /// Counts distinct case ids among the rows of the cell's event-log query, for example 3
        /// cases with 10 events between them give 3.
        /// </summary>
        public string GetNumberOfCasesStatement(Cell cell)
        {
            return CreateCountStatement(cell, this.Metadata.Cube.EventTable.CaseId);
        }

        /// <summary>
        /// Uses the same subquery but counts distinct event ids, so the example of 3 cases with 10
        /// events gives 10.
        /// </summary>
        public string GetNumberOfEventsStatement(Cell cell)
        {
            return CreateCountStatement(cell, this.Metadata.Cube.EventTable.Id);
        }
        /// <summary>
        /// Produces SELECT COUNT ( DISTINCT countTable[.]alias) countAlias FROM (event log query)
        /// tableAlias. The counted column is named by its FormatAlias alias because the inner query
        /// exposes columns only under those aliases.
        /// </summary>
        private string CreateCountStatement(Cell cell, string caseOrEventId)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT COUNT ( DISTINCT ")
                .Append(this.Formatter.FormatCountTableName());
            // The formatter decides whether the derived table name and the column alias must be
            // separated by a dot in this dialect.
            if (this.Formatter.IsCountAliasRequired())
            {
                sb.Append(".");
            }
            sb.Append(this.Formatter.FormatAlias(this.Metadata.Cube.EventTable.Name,caseOrEventId));
            sb.Append(")")
                .Append(this.Formatter.FormatCountCasesAlias());

            // The inner query is built without ORDER BY because row order does not change a count.
            // This call also resets and refills the instance state, so the alias maps afterwards
            // describe the inner query.
            sb.Append(" FROM (").Append(this.GetEventLogSqlStatement(cell, false)).Append(")")
                .Append(this.Formatter.FormatCountTableAlias());
            return sb.ToString();
        }

        #endregion //Creation Methods

        #region Collect Methods

        /// <summary>
        /// Collects the informations.
        /// </summary>
        /// <param name="cell">The cell.</param>
        private void CollectInformations(Cell cell)
        {
            // The call order fixes the SELECT column order: event id and case id, X axis, Y axis,
            // filtered case dimensions, case attributes, event attributes, filtered event
            // dimensions, then aggregation levels. The static step must come first because it uses
            // Add for the case and event tables, which would throw if a dimension join had added
            // them already.
            this.CollectStaticTableInfos(); //no check
            // Both axes are case-side dimensions, so they use the case projection map, the fact
            // table as join anchor and CaseAttributeAliases.
            this.CollectAxisDimensionLevel(this.DataSelection.DimensionLevelX, cell.ValueX, this.DataSelection.DimensionCaseAttributeProjection);
            this.CollectAxisDimensionLevel(this.DataSelection.DimensionLevelY, cell.ValueY, this.DataSelection.DimensionCaseAttributeProjection);
            // Case filter dimensions are joined from the fact table, while event filter dimensions
            // below are joined from the event table.
            this.CollectFilteredDimensions(this.DataSelection.CaseFilterLevels, this.Metadata.Cube.FactTable, this.CaseAttributeAliases,this.DataSelection.DimensionCaseAttributeProjection);
            this.CollectNonDimensionalAttributes(this.Metadata.Cube.CaseTable.Name, this.Metadata.Cube.CaseTable.Attributes, this.CaseAttributeAliases, this.DataSelection.SimpleCaseAttributeProjection); //no check 
            this.CollectNonDimensionalAttributes(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.Attributes, this.EventAttributeAliases, this.DataSelection.SimpleEventAttributeProjection); //no check
            this.CollectFilteredDimensions(this.DataSelection.EventFilterLevels, this.Metadata.Cube.EventTable, this.EventAttributeAliases,this.DataSelection.DimensionEventAttributeProjection);
            // Runs after all projections so it can drop an alias already registered for a
            // dimension that is now aggregated at a coarser level.
            this.CollectEventAggregations();
            this.CollectAdditionalCaseFilters(this.DataSelection.AdditionalCaseFilters);
            this.CollectAdditionalEventFilters(this.DataSelection.AdditionalEventFilters);
        }

        /// <summary>
        /// Each filter becomes one WHERE predicate "EventTable.column op value" on the joined event
        /// rows, so it drops individual events rather than whole cases. filter.Value enters the SQL
        /// as its ToString text, so any quoting has to be part of that value.
        /// </summary>
        private void CollectAdditionalEventFilters(IEnumerable<SimpleAttributeFilter> filters)
        {
            foreach (var filter in filters)
            {
                var sb = new StringBuilder();
                sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, filter.Variable.Name))
                  .Append(this.Formatter.Blank)
                  .Append(filter.Operator.ToSql())
                  .Append(this.Formatter.Blank)
                  .Append(filter.Value);

                this.WhereConditions.Add(sb.ToString());
            }
        }
        /// <summary>
        /// Case filters act on whole cases. Simple filters compare a case-table column, while
        /// event-based filters become case-id subqueries on the event table. Each filter yields
        /// exactly one WHERE predicate, and any other AbstractFilter subtype throws.
        /// </summary>
        private void CollectAdditionalCaseFilters(IEnumerable<AbstractFilter> filters)
        {
            foreach (var filter in filters)
            {
                var sb = new StringBuilder();
                if (filter is SimpleAttributeFilter)
                {
                    var f = (SimpleAttributeFilter)filter;
                    sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.CaseTable.Name, f.Variable.Name)).Append(" ")
                      .Append(f.Operator.ToSql())
                      .Append(" ")
                      .Append(f.Value);
                }
                else if (filter is EventAttributeCaseFilter)
                {
                    EventAttributeCaseFilter f = (EventAttributeCaseFilter)filter;
                    if (f.Kind == FilterKind.Exists)
                    {
                        this.AppendExistSubquery(sb,f);
                    }
                    else if (f.Kind == FilterKind.Forall)
                    {
                        this.AppendForallSubquery(sb,f);
                    }
                    else
                    {
                        // Every attribute filter kind other than Exists and Forall is treated as
                        // an aggregate, with Kind.ToSql() supplying the function name.
                        this.AppendAggregationSubquery(sb,f);
                    }
                }
                else if (filter is EventDimensionCaseFilter)
                {
                    var f = (EventDimensionCaseFilter)filter;
                    if (f.Kind == FilterKind.Exists)
                    {
                        this.AppendExistSubquery(sb, f);
                    }
                    else
                    {
                        // For dimension filters any kind other than Exists is handled as Forall.
                        this.AppendForallSubquery(sb, f);
                    }
                }
                else
                {
                    throw new Exception("Unexpected type: " + filter.GetType().ToString());
                }
                this.WhereConditions.Add(sb.ToString());
            }
        }

        /// <summary>
        /// Exists keeps a case when at least one of its events satisfies the condition. The
        /// subquery collects distinct case ids of matching events, and the outer predicate tests
        /// the joined event row's case id against them.
        /// </summary>
        private void AppendExistSubquery(StringBuilder sb, EventAttributeCaseFilter filter = null)
        {
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            sb.Append("SELECT DISTINCT ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId));
            sb.Append(" FROM ").Append(this.Formatter.FormatTableName(this.Metadata.Cube.EventTable.Name));
            sb.Append(" WHERE ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" ")
              .Append(filter.Operator.ToSql())
              .Append(" ")
              .Append(filter.Value);
            sb.Append(")");
        }

        /// <summary>
        /// The subquery joins the event table up to the filtered level through its own join map, so
        /// these joins never leak into the main query. The level's Id column is then compared with
        /// the chosen member's ID.
        /// </summary>
        private void AppendExistSubquery(StringBuilder sb, EventDimensionCaseFilter filter)
        {
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            sb.Append("SELECT DISTINCT ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId));
            sb.Append(" FROM ").Append(this.Formatter.FormatTableName(this.Metadata.Cube.EventTable.Name));
            Dictionary<string, string> joins = new Dictionary<string, string>();
            this.CollectJoinsRecursively(filter.Variable, this.Metadata.Cube.EventTable, joins);
            foreach (var join in joins.Keys)
            {
                sb.Append(" JOIN ").Append(join).Append(" ON ").Append(joins[join]);
            }
            sb.Append(" WHERE ").Append(this.Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)).Append(" ")
              .Append(filter.Operator.ToSql())
              .Append(" ")
              .Append(filter.Value.ID);
            sb.Append(")");
        }

        /// <summary>
        /// Forall keeps a case only if every one of its events satisfies the condition, by
        /// excluding cases that have any failing or NULL event. For example, with amount &gt; 100,
        /// events 150 and 200 keep the case, while 150 and 50 exclude it. The IS NULL branch is
        /// needed because NOT over a NULL comparison is unknown and would not catch such events. A
        /// case without events never enters the subquery and therefore passes.
        /// </summary>
        private void AppendForallSubquery(StringBuilder sb, EventAttributeCaseFilter filter)
        {
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" NOT IN (");
            sb.Append("SELECT DISTINCT ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId));
            sb.Append(" FROM ").Append(this.Formatter.FormatTableName(this.Metadata.Cube.EventTable.Name)).Append(" WHERE NOT ");
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" ");
            sb.Append(filter.Operator.ToSql())
                .Append(" ")
                .Append(filter.Value);
            sb.Append(" OR ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(" IS NULL");
            sb.Append(")");
        }

        /// <summary>
        /// Applies the same Forall rule as the attribute version to the Id column of the filtered
        /// level, reached through a private join chain from the event table.
        /// </summary>
        private void AppendForallSubquery(StringBuilder sb, EventDimensionCaseFilter filter)
        {
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" NOT IN (");
            sb.Append("SELECT DISTINCT ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId));
            sb.Append(" FROM ").Append(this.Formatter.FormatTableName(this.Metadata.Cube.EventTable.Name));
            Dictionary<string, string> joins = new Dictionary<string, string>();
            this.CollectJoinsRecursively(filter.Variable, this.Metadata.Cube.EventTable, joins);
            foreach (var join in joins.Keys)
            {
                sb.Append(" JOIN ").Append(join).Append(" ON ").Append(joins[join]);
            }
            sb.Append(" WHERE NOT ").Append(this.Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)).Append(" ")
              .Append(filter.Operator.ToSql())
              .Append(" ")
              .Append(filter.Value.ID);
            sb.Append(" OR ").Append(this.Formatter.FormatTableColumn(filter.Variable.TableInfo.Name, filter.Variable.TableInfo.Id)).Append(" IS NULL");
            sb.Append(")");
        }

        /// <summary>
        /// Groups events per case and keeps cases whose aggregate over the attribute meets the
        /// comparison. For example, if Kind.ToSql() gave SUM with operator &gt; and value 500, a
        /// case with events 300 and 400 (700) is kept and one with 100 and 200 (300) is not.
        /// </summary>
        private void AppendAggregationSubquery(StringBuilder sb, EventAttributeCaseFilter filter)
        {
            sb.Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" IN (");
            sb.Append("SELECT DISTINCT ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId));
            sb.Append(" FROM ").Append(this.Formatter.FormatTableName(this.Metadata.Cube.EventTable.Name));
            sb.Append(" GROUP BY ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId)).Append(" HAVING ");
            sb.Append(filter.Kind.ToSql()).Append("( ").Append(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name, filter.Variable.Name)).Append(") ")
                .Append(filter.Operator.ToSql())
                .Append(" ")
                .Append(filter.Value);
            sb.Append(")");
        }

        private void CollectStaticTableInfos()
        {
            //Build join for Case-Table
            this.JoinTableToConditionMapping.Add(this.Metadata.Cube.CaseTable.Name,this.Formatter.FormatJoinCondition( this.Metadata.Cube.FactTable.Name,
                                                                                       this.Metadata.Cube.FactTable.Id,
                                                                                       this.Metadata.Cube.CaseTable.Name,
                                                                                       this.Metadata.Cube.CaseTable.FactId));
            //Build join for Event-Table
            this.JoinTableToConditionMapping.Add(this.Metadata.Cube.EventTable.Name,
                                                 this.Formatter.FormatJoinCondition(this.Metadata.Cube.CaseTable.Name, this.Metadata.Cube.CaseTable.Id,
                                                                                    this.Metadata.Cube.EventTable.Name,
                                                                                    this.Metadata.Cube.EventTable.CaseId));

            // Event ID and Case ID are always selected, which guarantees that the SELECT list is
            // never empty.
            this.AddSelectColumnNames(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.Id, this.EventAttributeAliases,"Event ID");
            this.AddSelectColumnNames(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId, this.EventAttributeAliases,"Case ID");
            // Rows sort by case id first and then by the ordering attribute, so each case's events
            // come out together and in sequence. Aliases are used because ORDER BY refers to the
            // output names.
            this.OrderByAttributeNames.Add(this.Formatter.FormatAlias(this.Metadata.Cube.EventTable.Name,this.Metadata.Cube.EventTable.CaseId));
            // A SimpleAttribute orders by its event-table column alias. Otherwise the attribute is
            // taken as a Dimension and ordered by its leaf level's Value column, and that leaf is
            // joined from the event table if its table is not yet mapped.
            if (this.Metadata.Cube.EventTable.OrderingAttribute is SimpleAttribute)
            {
                this.OrderByAttributeNames.Add(this.Formatter.FormatAlias(this.Metadata.Cube.EventTable.Name, ((SimpleAttribute)this.Metadata.Cube.EventTable.OrderingAttribute).Name));
            }
            else
            {
                Dimension dimension = this.Metadata.Cube.EventTable.OrderingAttribute as Dimension;
                DimensionLevel level = dimension.Root.GetLeafLevel();
                this.OrderByAttributeNames.Add(this.Formatter.FormatAlias(level.TableInfo.Name, level.TableInfo.Value));
                if (!this.JoinTableToConditionMapping.ContainsKey(level.TableInfo.Name))
                {
                    this.CollectJoinsRecursively(level, this.Metadata.Cube.EventTable, this.JoinTableToConditionMapping);
                }
            }
        }

        /// <summary>
        /// Produces one row per case and combination of aggregation-level values by grouping on the
        /// event case id plus each level's Value column, and joins each level's chain from the
        /// event table.
        /// </summary>
        private void CollectEventAggregations()
        {
            if (this.IsEventAggregation)
            {
                this.GroupByAttributeNames.Add(this.Formatter.FormatTableColumn(this.Metadata.Cube.EventTable.Name,this.Metadata.Cube.EventTable.CaseId));
                foreach (var level in this.DataSelection.EventAggregationLevels.Cast<DimensionLevel>())
                {
                    CollectJoinsRecursively(level, this.Metadata.Cube.EventTable, this.JoinTableToConditionMapping);
                    this.GroupByAttributeNames.Add(this.Formatter.FormatTableColumn(level.TableInfo.Name, level.TableInfo.Value));
                    // For a non-leaf level, any alias already mapped to the same dimension name is
                    // removed, so that name maps only to this coarser level's alias added next.
                    if (level != level.GetLeafLevel())
                    {
                        if (this.EventAttributeAliases.ContainsValue(level.Dimension.Name))
                        {
                            var key = this.EventAttributeAliases.First(item => item.Value == level.Dimension.Name).Key;
                            this.EventAttributeAliases.Remove(key);
                        }
                        this.AddSelectColumnNames(level.TableInfo.Name,level.TableInfo.Value,this.EventAttributeAliases,level.Dimension.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Projects only attributes that appear in projectionInfo with true; attributes missing
        /// from the map or set to false are skipped.
        /// </summary>
        private void CollectNonDimensionalAttributes(string tableName, IEnumerable<SimpleAttribute> attributes, Dictionary<string, string> aliases, Dictionary<SimpleAttribute, bool> projectionInfo)
        {
            foreach (var attribute in attributes)
            {
                if (projectionInfo.ContainsKey(attribute))
                {
                    if (projectionInfo[attribute])
                    {
                        this.AddSelectColumnNames(tableName, attribute.Name, aliases, attribute.Name);
                    }
                }
            }

        }

        /// <summary>
        /// A concrete DimensionLevel adds its join chain and an IN predicate over the IDs of its
        /// selected members. For example, values A (selected), B and C (selected) give an IN over
        /// A's and C's IDs. Any other level type only needs a direct join of the leaf when the
        /// dimension is projected.
        /// </summary>
        private void CollectFilteredDimensions(IEnumerable<AbstractDimensionLevel> FilterLevels, IDimensionAttributable dimensionAttributable, Dictionary<string,string> aliases, Dictionary<Dimension,bool> projectionInfo)
        {
            foreach (AbstractDimensionLevel adl in FilterLevels)
            {
                DimensionLevel leafLevel = adl.GetLeafLevel();
                //Filter filtered dimensions
                if (adl is DimensionLevel)
                {
                    DimensionLevel dimensionLevel = adl as DimensionLevel;
                    this.CollectJoinsRecursively(dimensionLevel, dimensionAttributable, this.JoinTableToConditionMapping);
                    List<string> selectedValueIds = new List<string>();
                    foreach (DimensionLevelValue levelValue in adl.Values)
                    {
                        if (levelValue.IsSelected)
                        {
                            selectedValueIds.Add(levelValue.ID);
                        }
                    }
                    this.WhereConditions.Add(this.Formatter.FormatInCondition(dimensionLevel.TableInfo.Name,dimensionLevel.TableInfo.Id,selectedValueIds));
                }
                else if (projectionInfo.ContainsKey(adl.Dimension) && projectionInfo[adl.Dimension])
                {
                    //Build join for projected, non filtered dimension leaf 
                    string joinColumn = dimensionAttributable.GetColumnNameByDimensionLevel(leafLevel);
                    // Joins the leaf table's Id to the column of the fact or event table that
                    // references that leaf level.
                    string joinCondition = this.Formatter.FormatJoinCondition(leafLevel.TableInfo.Name, leafLevel.TableInfo.Id, (dimensionAttributable as AbstractTableInfo).Name, joinColumn);
                    if (!this.JoinTableToConditionMapping.ContainsKey(leafLevel.TableInfo.Name))
                    {
                        this.JoinTableToConditionMapping.Add(leafLevel.TableInfo.Name, joinCondition);
                    }
                }

                // The leaf's Value column is available in both branches, because the recursive
                // join from a filtered level always descends to the leaf.
                if (projectionInfo.ContainsKey(adl.Dimension))
                {
                    if (projectionInfo[adl.Dimension])
                    {
                        this.AddSelectColumnNames(leafLevel.TableInfo.Name, leafLevel.TableInfo.Value, aliases, adl.Dimension.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Follows only the first child at each level down to the leaf. The leaf joins on its Id
        /// against the anchor table's referencing column, and each ancestor joins on its Id against
        /// its child's ForeignKeyToParentTable. For Country over City, City is joined to the anchor
        /// first, then Country on Country.Id against City's parent key.
        /// </summary>
        private void CollectJoinsRecursively(DimensionLevel level,IDimensionAttributable dimensionAttributable, Dictionary<string,string> tableToConditionMapping)
        {
            if (level.Children.Count > 0)
            {
                DimensionLevel child = level.Children.ElementAt(0);
                // Recursing before adding this level inserts the child's entry, which this level's
                // condition refers to, ahead of its own.
                CollectJoinsRecursively(child, dimensionAttributable, tableToConditionMapping);
                // A table already mapped keeps its first condition, so dimensions sharing tables
                // are joined only once.
                if (!tableToConditionMapping.ContainsKey(level.TableInfo.Name))
                {
                    tableToConditionMapping.Add(level.TableInfo.Name,this.Formatter.FormatJoinCondition(level.TableInfo.Name,level.TableInfo.Id,child.TableInfo.Name,child.TableInfo.ForeignKeyToParentTable));
                }
            }
            else
            {
                if (!tableToConditionMapping.ContainsKey(level.TableInfo.Name))
                {
                    string joinColumn = dimensionAttributable.GetColumnNameByDimensionLevel(level);
                    tableToConditionMapping.Add(level.TableInfo.Name, this.Formatter.FormatJoinCondition(level.TableInfo.Name, level.TableInfo.Id, (dimensionAttributable as AbstractTableInfo).Name, joinColumn));
                }
            }
        }

        /// <summary>
        /// Projects the leaf Value column when the dimension is projected. A concrete level adds an
        /// equality predicate between its Id and the cell's member ID, then joins its chain. An
        /// AllLevel adds no predicate and ignores value, but still joins the leaf so the projected
        /// column exists.
        /// </summary>
        private void CollectAxisDimensionLevel(AbstractDimensionLevel level, DimensionLevelValue value, Dictionary<Dimension,bool> projectionInfo)
        {
            var leafLevel = level.GetLeafLevel();
            if (projectionInfo.ContainsKey(level.Dimension))
            {
                if (projectionInfo[level.Dimension])
                {
                    this.AddSelectColumnNames(leafLevel.TableInfo.Name, leafLevel.TableInfo.Value, this.CaseAttributeAliases,level.Dimension.Name);
                }
            }
            if (!(level is AllLevel))
            {
                DimensionLevel dimensionLevel = level as DimensionLevel;
                this.WhereConditions.Add(this.Formatter.FormatEqualCondition(dimensionLevel.TableInfo.Name,
                                                                             dimensionLevel.TableInfo.Id,
                                                                             value.ID));
                this.CollectJoinsRecursively(dimensionLevel, this.Metadata.Cube.FactTable, this.JoinTableToConditionMapping);
            }
            else
            {
                this.CollectJoinsRecursively(leafLevel, this.Metadata.Cube.FactTable, this.JoinTableToConditionMapping);
            }
        }

        #endregion //Collect Methods

        #region Append Methods

        /// <summary>
        /// Columns are joined with the formatter's separator; the list always holds at least the
        /// event id and case id columns.
        /// </summary>
        private void AppendSelectStatement(StringBuilder sb, List<string> columnNames)
        {
            sb.Append("SELECT ");
            sb.Append(string.Join(Formatter.SeparatorNewLine, columnNames));
            sb.Append(Formatter.NewLine);
        }

        /// <summary>
        /// The fact table is the only FROM source; the case table, event table and dimension tables
        /// all come in through JOIN.
        /// </summary>
        private void AppendFromStatement(StringBuilder sb)
        {
            sb.Append("FROM ");
            sb.Append(Formatter.FormatTableName(this.Metadata.Cube.FactTable.Name));
            sb.Append(Formatter.NewLine);
        }

        /// <summary>
        /// Each map entry becomes one JOIN with its recorded condition; the joins only ever widen
        /// from the fact table to case, event and dimension tables.
        /// </summary>
        private void AppendJoinStatement(StringBuilder sb, Dictionary<string, string> JoinTableToConditionMapping)
        {
            foreach (var join in JoinTableToConditionMapping.Keys)
            {
                sb.Append("JOIN ").Append(join).Append(" ON ").Append(JoinTableToConditionMapping[join]).Append(Formatter.NewLine);
            }
        }

        /// <summary>
        /// All predicates are combined conjunctively, for example ["a = 1", "b IN (2,3)"] gives
        /// "WHERE a = 1\n AND b IN (2,3)".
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
        /// Uses the same conjunctive joining as WHERE and emits nothing when there are no
        /// conditions.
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
        /// There is no empty check because CollectStaticTableInfos always adds at least the case id
        /// alias.
        /// </summary>
        private void AppendOrderByStatement(StringBuilder sb, List<string> attributeNames)
        {
            sb.Append("ORDER BY ");
            sb.Append(string.Join(Formatter.SeparatorNewLine, attributeNames));
            sb.Append(Formatter.NewLine);
        }

        #endregion //Append Methods

        #region Helper Methods

        /// <summary>
        /// Clears the lists.
        /// </summary>
        private void ClearLists()
        {
            this.SelectColumnNames.Clear();
            this.WhereConditions.Clear();
            this.GroupByAttributeNames.Clear();
            this.HavingConditions.Clear();
            this.OrderByAttributeNames.Clear();
            this.JoinTableToConditionMapping.Clear();
            // The public alias maps are cleared as well, so they never mix entries from two
            // builds.
            this.CaseAttributeAliases.Clear();
            this.EventAttributeAliases.Clear();
        }

        
        /// <summary>
        /// Builds "expr AS alias" and records alias to attribute name. In aggregation mode expr is
        /// an aggregate call: event-table columns use the function configured for that column name,
        /// and all other tables or unconfigured columns fall back to
        /// DefaultAggregationFuntions.Default.
        /// </summary>
        private void AddSelectColumnNames(string tableName,string columnName,Dictionary<string,string> aliasMap,string originalAttributeName)
        {
            string selectColumn = string.Empty;
            if (this.IsEventAggregation)
            {
                string aggregationFunction = null;
                if (tableName == this.Metadata.Cube.EventTable.Name)
                {
                    aggregationFunction = this.GetAggregationFunction(columnName);
                }
                selectColumn = this.Formatter.FormatAggregationFunction(tableName,
                                                               columnName,
                                                               aggregationFunction ?? DefaultAggregationFuntions.Default);
            }
            else
            {
                selectColumn = this.Formatter.FormatTableColumn(tableName, columnName);
            }
            // Dictionary.Add throws ArgumentException if the same table and column alias is
            // registered twice in one map during a single build.
            aliasMap.Add(this.Formatter.FormatAlias(tableName,columnName),originalAttributeName);
            selectColumn += " AS " + this.Formatter.FormatAlias(tableName,columnName);
            this.SelectColumnNames.Add(selectColumn);
        }

        /// <summary>
        /// Gets the aggregation function.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns></returns>
        private string GetAggregationFunction(string attribute)
        {
            // The first entry whose attribute name matches wins, and null tells the caller to use
            // the default function.
            foreach (var pair in this.Metadata.Cube.EventTable.AggregationFunctions)
            {
                if (pair.Key.Name == attribute)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        #endregion //Helper Methods
    }
}
