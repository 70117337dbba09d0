/*
 * Stores a Petri net place's arcs as two sets of adjacent transitions, one for arcs into the place
 * and one for arcs out. PetriNet.LinkNodes and UnlinkNodes pair the single-item methods here with
 * the matching Transition methods, so each arc is recorded on both ends, and PetriNet.Reaches
 * follows OutTransitions to find cycles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
   /// <summary>
   /// A place is a node and holds tokens that let transitions occur (or fire).
   /// </summary>
   [Serializable]
   [DataContract(IsReference = true)]
   public class Place : INode
   {
      /// <summary>
      /// A set of incoming transitions.
      /// </summary>
      [DataMember]
      public HashSet<Transition> InTransitions { get; private set; }

      /// <summary>
      /// A set of outgoing transitions.
      /// </summary>
      [DataMember]
      public HashSet<Transition> OutTransitions { get; private set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="Place" /> class.
      /// </summary>
      public Place()
      {
         // Both sets start empty, so callers iterate them without null checks, and their private
         // setters leave this constructor as the only place that assigns them.
         InTransitions = new HashSet<Transition>();
         OutTransitions = new HashSet<Transition>();
      }

      /// <summary>
      /// Adding a transition that is already present leaves the set unchanged, so linking the same
      /// pair twice still records a single arc.
      /// </summary>
      internal void AddInTransition(Transition transition)
      {
         if (!InTransitions.Contains(transition))
         {
            InTransitions.Add(transition);
         }
      }

      internal void AddInTransitions(IEnumerable<Transition> transitions)
      {
         InTransitions.UnionWith(transitions);
      }

      internal void RemoveInTransition(Transition transition)
      {
         if (InTransitions.Contains(transition))
         {
            InTransitions.Remove(transition);
         }
      }

      internal void RemoveInTransitions(IEnumerable<Transition> transitions)
      {
         InTransitions.ExceptWith(transitions);
      }

      internal void AddOutTransition(Transition transition)
      {
         if (!OutTransitions.Contains(transition))
         {
            OutTransitions.Add(transition);
         }
      }

      internal void AddOutTransitions(IEnumerable<Transition> transitions)
      {
         OutTransitions.UnionWith(transitions);
      }

      internal void RemoveOutTransition(Transition transition)
      {
         if (OutTransitions.Contains(transition))
         {
            OutTransitions.Remove(transition);
         }
      }

      /// <summary>
      /// The bulk methods change only this place and leave each transition's InPlaces and OutPlaces
      /// untouched, so callers must update the other end themselves to keep both sides consistent.
      /// </summary>
      internal void RemoveOutTransitions(IEnumerable<Transition> transitions)
      {
         OutTransitions.ExceptWith(transitions);
      }
   }
}
