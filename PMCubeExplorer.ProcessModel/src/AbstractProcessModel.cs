/*
 * Base class for process models that keeps the label and time-perspective flag as data-contract
 * members and leaves the structural queries to subclasses.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel
{
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class AbstractProcessModel
        : IProcessModel
    {
        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public bool HasTimePerspective { get; set; }

        public abstract bool HasLoops();

        public abstract bool HasParallelism();

        public abstract int NumberOfEventNodes();

        [IgnoreDataMember]
        public abstract HashSet<string> UniqueEventIdentfiers { get; }

        [IgnoreDataMember]
        public abstract int NumberOfActivities { get; }

        public IProcessModel Clone()
        {
            // MemberwiseClone makes a shallow copy, so reference-type fields, including any that
            // subclasses add, stay shared with the original.
            return (IProcessModel) this.MemberwiseClone();
        }
    }
}
