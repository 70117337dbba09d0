/*
 * Builds a cube's metadata in memory, saves it to XML with MetadataManager, loads it and saves the
 * loaded copy again, requiring both files to match and the loaded graph to keep its shared
 * references. Level creates dimension levels with a fixed table layout, and LevelCounter walks the
 * loaded metadata to count them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using Xunit;

namespace PMCubeExplorer.Tests.Metadata
{
    public class MetadataManagerTests
    {
        /// <summary>
        /// Counts only DimensionLevel elements; every other visited element is ignored.
        /// </summary>
        private class LevelCounter : AbstractOnePassMetadataVisitor
        {
            public int Count;

            public override void VisitOnce(AbstractMetadataElement elem)
            {
                if (elem is DimensionLevel)
                {
                    Count++;
                }
            }
        }

        /// <summary>
        /// A level under parent as a cube's metadata holds it: its table dim_name (id, value, description,
        /// parent_id), with the given values (ids 1, 2, ...).
        /// </summary>
        internal static DimensionLevel Level(Dimension dimension, AbstractDimensionLevel parent, string name, params string[] values)
        {
            // The table name is "dim_" plus the lowercased level name, e.g. "ActivityGroup" gives
            // "dim_activitygroup".
            var level = new DimensionLevel(dimension) { Name = name };
            level.TableInfo.Name = "dim_" + name.ToLower();
            level.TableInfo.Id = "id";
            level.TableInfo.Value = "value";
            level.TableInfo.Description = "description";
            level.TableInfo.ForeignKeyToParentTable = "parent_id";
            parent.AddChild(level);
            foreach (var value in values)
            {
                // IDs count up from the number of values already held, so values "x" and "y" on a
                // new level get IDs "1" and "2".
                level.Values.Add(new DimensionLevelValue { ID = (level.Values.Count + 1).ToString(), Value = value });
            }
            return level;
        }

        [Fact]
        public void SavedMetadataReadsBackAsTheSameCube()
        {
            var metadata = new MetadataContainer();
            var cube = metadata.Cube;
            var region = new Dimension { Name = "Region", Type = "System.String" };
            var country = Level(region, region.Root, "Country");
            var city = Level(region, country, "City");
            var activity = new Dimension { Name = "Activity", Type = "System.String" };
            var group = Level(activity, activity.Root, "ActivityGroup");
            var task = Level(activity, group, "Task");
            // A non-default key to the parent table lets the reload be checked for keeping it.
            task.TableInfo.ForeignKeyToParentTable = "group_id";
            // Adding task under the root as well gives it two parents, and makes it the root's
            // second child after ActivityGroup.
            activity.Root.AddChild(task); // a level under two parents
            cube.CaseDimensions.Add(region);
            cube.EventDimensions.Add(activity);
            cube.FactTable.Name = "fact_table";
            cube.FactTable.Id = "fact_id";
            cube.FactTable.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>("dim_city", city));
            cube.CaseTable.Name = "case_table";
            cube.CaseTable.Id = "case_id";
            cube.CaseTable.FactId = "fact_id";
            cube.CaseTable.Attributes.Add(new SimpleAttribute("priority") { Type = "System.Int32" });
            var time = new SimpleAttribute("time_stamp") { Type = "System.DateTime" };
            cube.EventTable.Name = "event_table";
            cube.EventTable.Id = "event_id";
            cube.EventTable.CaseId = "case_id";
            cube.EventTable.Attributes.Add(time);
            cube.EventTable.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>("dim_task", task));
            cube.EventTable.OrderingAttribute = time;
            cube.EventTable.DefaultClassifierAttribute = activity;
            cube.EventTable.AggregationFunctions.Add(new KeyValuePair<SimpleAttribute, string>(time, DefaultAggregationFuntions.Min));
            metadata.Semantics.Add(new Tuple<IConcept, IAttribute>(new Timestamp { Format = "yyyy-MM-dd HH:mm" }, time));
            metadata.Semantics.Add(new Tuple<IConcept, IAttribute>(new Role(), activity));

            // GetTempFileName creates both files; the finally block deletes them whether or not an
            // assertion fails.
            var file = Path.GetTempFileName();
            var copy = Path.GetTempFileName();
            try
            {
                MetadataManager.Instance.SaveToXML(file, metadata);
                var loaded = MetadataManager.Instance.LoadFromXML(file);
                MetadataManager.Instance.SaveToXML(copy, loaded);
                // Identical text shows loading is a fixed point: anything dropped or reordered
                // while loading would show up as a difference.
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(copy));

                var c = loaded.Cube;
                var loadedRegion = c.CaseDimensions.Single();
                // The root's single "All" value is not set by this test but must be present after
                // loading.
                Assert.Equal("All", Assert.Single(loadedRegion.Root.Values).Value);
                Assert.Same(loadedRegion, loadedRegion.Root.Dimension);
                var loadedCity = loadedRegion.Root.GetLeafLevel();
                Assert.Equal("City", loadedCity.Name);
                // Assert.Same requires loading to relink parents as references to the same level
                // objects, not separate copies.
                Assert.Same(loadedRegion.Root.Children[0], loadedCity.Parents.Single());
                Assert.Equal("dim_city", ((IDimensionAttributable)c.FactTable).GetColumnNameByDimensionLevel(loadedCity));
                Assert.Equal("fact_id", c.CaseTable.FactId);
                Assert.Equal("System.Int32", c.CaseTable.Attributes.Single().Type);

                var loadedTask = c.EventDimensions.Single().Root.GetLeafLevel();
                Assert.Equal(2, loadedTask.Parents.Count);
                Assert.Equal("group_id", loadedTask.TableInfo.ForeignKeyToParentTable);
                // The task level reached as the leaf must be the same object as the root's second
                // child, so its two parents share one instance.
                Assert.Same(loadedTask, c.EventDimensions.Single().Root.Children[1]);
                var loadedTime = c.EventTable.Attributes.Single();
                Assert.Same(loadedTime, c.EventTable.OrderingAttribute);
                Assert.Same(c.EventDimensions.Single(), c.EventTable.DefaultClassifierAttribute);
                Assert.Same(loadedTime, c.EventTable.AggregationFunctions.Single().Key);
                // The aggregation function comes back as the string "MIN".
                Assert.Equal("MIN", c.EventTable.AggregationFunctions.Single().Value);
                Assert.Equal("yyyy-MM-dd HH:mm", ((Timestamp)loaded.Semantics[0].Item1).Format);
                Assert.Same(loadedTime, loaded.Semantics[0].Item2);
                Assert.IsType<Role>(loaded.Semantics[1].Item1);

                var counter = new LevelCounter();
                loaded.Accept(counter);
                // Four levels were created (Country, City, ActivityGroup, Task); Task has two
                // parents, and the expected 4 means it is visited once.
                Assert.Equal(4, counter.Count);
            }
            finally
            {
                File.Delete(file);
                File.Delete(copy);
            }
        }
    }
}
