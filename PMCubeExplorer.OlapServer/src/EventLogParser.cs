/*
 * Turns the rows of a cell's query result into an EventLog of cases and their events. Rows are
 * read in order, and a new case starts whenever the case id column changes, so rows of one case
 * must be adjacent. Case attributes come from the first row of each case. Event attribute values
 * are converted to the attribute's declared type when one is given. The metadata's semantics are
 * copied into the log at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.OlapServer
{
  public class EventLogParser
  {
    private MetadataContainer Metadata { get; set; }

    private DatabaseFormatter Formatter { get; set; }

    private String ClassifierAlias { get; set; }

    public EventLogParser(MetadataContainer metadata, DatabaseFormatter formatter, String classifierAlias)
    {
      this.Metadata = metadata;
      this.Formatter = formatter;
      this.ClassifierAlias = classifierAlias;
    }

    public EventLog Parse(DataTable dataTable, Dictionary<string, IAttribute> caseAttributeAliases, Dictionary<string, IAttribute> eventAttributeAliases)
    {
      EventLog eventLog = new EventLog();

      string caseId = null;
      DataSelection.Case currentCase = null;
      List<DataSelection.Case> cases = new List<DataSelection.Case>();

      // column aliases
      string caseIdColumnAlias = this.Formatter.FormatAlias(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.CaseId);
      string eventIdColumnAlias = this.Formatter.FormatAlias(this.Metadata.Cube.EventTable.Name, this.Metadata.Cube.EventTable.Id);
      DataSelection.Event e;
      foreach (DataRow row in dataTable.Rows)
      {
        e = new DataSelection.Event();

        // Ids are compared in lower case, and caseId starts null, so the first row always opens a
        // case. Ids A, A, B, A give three cases, and "A" and "a" would count as one id.
        if (caseId != row[caseIdColumnAlias].ToString().ToLower())
        {
          caseId = row[caseIdColumnAlias].ToString().ToLower();

          currentCase = new DataSelection.Case() { Id = caseId };
          cases.Add(currentCase);
          foreach (String key in caseAttributeAliases.Keys)
          {
            // The case id column is skipped because its value is already stored as the case Id.
            if (key.ToLower() != caseIdColumnAlias.ToLower())
            {
              currentCase.Attributes.Add(caseAttributeAliases[key], row[key].ToString());
            }
          }
        }

        e.Id = row[eventIdColumnAlias].ToString();

        foreach (string key in eventAttributeAliases.Keys)
        {
          string attrType = eventAttributeAliases[key].Type;
          if (!string.IsNullOrEmpty(attrType))
          {
            // Type.GetType needs a resolvable name such as "System.Int32"; an unresolvable name
            // gives null, and Convert.ChangeType then throws.
            Type type = Type.GetType(attrType);
            var val = Convert.ChangeType(row[key], type);
            e.Attributes.Add(eventAttributeAliases[key], val);
          }
          else
          {
            e.Attributes.Add(eventAttributeAliases[key], row[key].ToString());
          }
        }
        // currentCase is never null here because the first row always creates a case.
        currentCase.Events.Add(e);
      }

      eventLog.Cases = cases;
      
      SetSemantics(eventLog);

      return eventLog;
    }

    private void SetSemantics(EventLog eventLog)
    {
      foreach (Tuple<IConcept, IAttribute> concept in this.Metadata.Semantics)
      {
        eventLog.Semantics.Add(concept.Item1, concept.Item2);
      }
    }
  }
}
