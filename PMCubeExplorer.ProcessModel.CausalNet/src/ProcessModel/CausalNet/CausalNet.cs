using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.ProcessModel.CausalNet
{
    /// <summary>
    /// Implementation of the CausalNet model.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CausalNet : AbstractProcessModel
    {
        /// <summary>
        /// Tasks contained in the causal net.
        /// </summary>
        [DataMember]
        public HashSet<string> Tasks { get; set; }

        /// <summary>
        /// Possible input should be a binding (output binding of task x,
        /// input bindings for received/incoming arcs).
        /// </summary>
        [DataMember]
        public Dictionary<string, Dictionary<HashSet<String>, int>> InBindings { get; set; }
        /// <summary>
        /// Output bindings for each tasks. First string denotes task name, second
        /// binding (arcs from task to all its outputs). Int represents the frequency.
        /// </summary>
        [DataMember]
        public Dictionary<string, Dictionary<HashSet<String>, int>> OutBindings { get; set; }
        /// <summary>
        /// Key represents task name and value its frequency.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> TaskFrequencies { get; set; }

        /// <summary>
        /// The constructor does not require the start and end tasks to be among the task names.
        /// </summary>
        [DataMember]
        public string StartTask { get; set; }
        [DataMember]
        public string EndTask { get; set; }

        /// <summary>
        /// Default constructor for the causal net.
        /// </summary>
        /// <param name="taskNames">Task names</param>
        /// <param name="startTaskName">Source task</param>
        /// <param name="endTaskName">Sink task</param>
        public CausalNet(ICollection<string> taskNames, string startTaskName, string endTaskName)
        {
            // An empty label, not null, so string use of the label needs no null check.
            this.Label = string.Empty;

            this.Tasks = new HashSet<string>();
            this.InBindings = new Dictionary<string, Dictionary<HashSet<string>, int>>();
            this.OutBindings = new Dictionary<string, Dictionary<HashSet<string>, int>>();
            this.TaskFrequencies = new Dictionary<string, int>();

            this.StartTask = startTaskName;
            this.EndTask = endTaskName;

            // Every task gets empty in and out binding maps, so the Add methods can index by task
            // directly. A duplicate name is ignored by the set but makes Dictionary.Add throw
            // ArgumentException.
            foreach (var ev in taskNames)
            {
                this.Tasks.Add(ev);
                this.InBindings.Add(ev, new Dictionary<HashSet<string>,int>());
                this.OutBindings.Add(ev, new Dictionary<HashSet<string>,int>());
            }
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        public CausalNet(
                SerializationInfo info,
                StreamingContext context
                )
            : base()
        {
            // The restored binding maps still key on HashSet objects, so lookups keep going
            // through FindBinding.
            Tasks = (HashSet<string>)info.GetValue("Tasks",
                        typeof(HashSet<string>));
            InBindings = (Dictionary<string, Dictionary<HashSet<string>, int>>)info.GetValue("InBindings",
                        typeof(Dictionary<string, Dictionary<HashSet<string>, int>>));
            OutBindings = (Dictionary<string, Dictionary<HashSet<string>, int>>)info.GetValue("OutBindings",
                        typeof(Dictionary<string, Dictionary<HashSet<string>, int>>));
            StartTask = info.GetString("StartTask");
            TaskFrequencies = (Dictionary<string, int>)info.GetValue("TaskFrequencies", typeof(Dictionary<string, int>));
        }

        /// <summary>
        /// Adds an incoming binding to the causal net.
        /// </summary>
        /// <param name="task">Incoming task name</param>
        /// <param name="binding">Incoming binding</param>
        public void AddIncomingBinding(string task, HashSet<string> binding)
        {
            AddIncomingBinding(task, binding, 1);
        }

        /// <summary>
        /// Adds an incoming binding to the causal net.
        /// </summary>
        /// <param name="task">Incoming task name</param>
        /// <param name="binding">Incoming binding</param>
        /// <param name="frequency">Frequency</param>
        public void AddIncomingBinding(string task, HashSet<string> binding, int frequency)
        {
            // The task must be one passed to the constructor, otherwise the indexer throws
            // KeyNotFoundException.
            HashSet<string> foundBinding = FindBinding(this.InBindings[task], binding);
            if (foundBinding != null)
            {
                // The stored key is used because HashSet compares by reference as a dictionary
                // key; indexing with the caller's set would not find an equal but distinct set.
                // Repeated adds sum, e.g. 2 then 3 gives 5.
                this.InBindings[task][foundBinding] += frequency;
            }
            else
            {
                // A copy is stored so that later changes to the caller's set cannot alter a key
                // already in the map.
                this.InBindings[task].Add(
                    new HashSet<string>(binding), frequency);
            }
        }

        /// <summary>
        /// Adds an outgoing binding to the causal net.
        /// </summary>
        /// <param name="task">Outgoing task name</param>
        /// <param name="binding">Outgoing binding</param>
        public void AddOutgoingBinding(string task, HashSet<string> binding)
        {
            AddOutgoingBinding(task, binding, 1);
        }

        /// <summary>
        /// Adds an outgoing binding to the causal net.
        /// </summary>
        /// <param name="task">Outgoing task name</param>
        /// <param name="binding">Outgoing binding</param>
        /// <param name="frequency">Frequency</param>
        public void AddOutgoingBinding(string task, HashSet<string> binding, int frequency)
        {
            // The task must be one passed to the constructor, otherwise the indexer throws
            // KeyNotFoundException.
            HashSet<string> foundBinding = FindBinding(this.OutBindings[task], binding);
            if (foundBinding != null)
            {
                // Increments the stored key for the same reason as in AddIncomingBinding.
                this.OutBindings[task][foundBinding] += frequency;
            }
            else
            {
                this.OutBindings[task].Add(
                    new HashSet<string>(binding), frequency);
            }
        }

        /// <summary>
        /// Finds a specific binding in a set of bindings.
        /// WARNING: Object of returned HashSet object might be different,
        /// but the contents of the sets are the same.
        /// </summary>
        /// <param name="bindingSet">Binding set</param>
        /// <param name="searched">Searched binding</param>
        /// <returns>The searched binding if found, otherwise null</returns>
        private HashSet<string> FindBinding(Dictionary<HashSet<string>, int> bindingSet, HashSet<string> searched)
        {
            // A linear scan, because lookup by key would compare sets by reference. Matching
            // ignores order, so {a, b} finds a stored {b, a}.
            foreach (HashSet<string> binding in bindingSet.Keys)
            {
                if (binding.SetEquals(searched))
                {
                    // Returns the stored instance so the caller can use it as a dictionary key.
                    return binding;
                }
            }

            return null;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // One line per task in the form "[in bindings] task [out bindings]"; a task with no
            // bindings gives "[] A []".
            foreach (string task in Tasks)
            {
                this.AppendBindings(InBindings[task], sb);
                sb.Append(" ").Append(task).Append(" ");
                this.AppendBindings(OutBindings[task], sb);
                sb.Append("\n");
            }

            return sb.ToString();
        }

        private void AppendBindings(Dictionary<HashSet<string>, int> bindings, StringBuilder sb)
        {
            bool start = false;
            sb.Append("[");
            foreach (HashSet<string> binding in bindings.Keys)
            {
                // Puts the separator before every entry except the first.
                if(start == true) sb.Append(", ");
                else start = true;

                StringUtil.FormatSet(binding, sb);
                sb.Append(": ").Append(bindings[binding]);
            }

            sb.Append("]");
        }

        #region IProcessModel Members
        public override bool HasLoops()
        {
            throw new NotImplementedException();
        }

        public override bool HasParallelism()
        {
            throw new NotImplementedException();
        }

        public override int NumberOfEventNodes()
        {
            // Counts only the task set; start and end tasks count only if they were among the task
            // names.
            return this.Tasks.Count;
        }

        [IgnoreDataMember]
        public override HashSet<string> UniqueEventIdentfiers
        {
            get { throw new NotImplementedException(); }
        }

        [IgnoreDataMember]
        public override int NumberOfActivities
        {
            get { return this.Tasks.Count; }
        }

        #endregion
    }
}
