using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
   /// <summary>
   /// Petri net. 
   /// See http://www.informatik.uni-hamburg.de/TGI/PetriNets/
   /// </summary>
   [Serializable]
   [DataContract(IsReference = true)]
   public class PetriNet
      : AbstractProcessModel
   {
      /// <summary>
      /// All transitions of the Petri net.
      /// </summary>
      [DataMember]
      public HashSet<Transition> Transitions { get; set; }

      /// <summary>
      /// All places of the Petri net.
      /// </summary>
      [DataMember]
      public HashSet<Place> Places { get; set; }

      /// <summary>
      /// The designated start place of the Petri net.
      /// This place is the only place and node with an IN degree of zero
      /// and an OUT degree greater than zero.
      /// </summary>
      [DataMember]
      public Place StartPlace { get; set; }

      /// <summary>
      /// The designated end place of the Petri net.
      /// This place is the only place and node with an IN degree greater that zero
      /// and an OUT degree of zero.
      /// </summary>
      [DataMember]
      public Place EndPlace { get; set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="PetriNet"/> class.
      /// </summary>
      public PetriNet()
      {
         // Deserialization through the DataContract serializer skips constructors, so in that case
         // the sets come from the stored data.
         Transitions = new HashSet<Transition>();
         Places = new HashSet<Place>();
      }

      /// <summary>
      /// Adds the transition.
      /// </summary>
      /// <param name="transition">The transition.</param>
      public void AddTransition(Transition transition)
      {
         // Duplicates are ignored according to the set's equality for Transition.
         if (!Transitions.Contains(transition))
         {
            Transitions.Add(transition);
         }
      }

      /// <summary>
      /// Adds multiple tranistions.
      /// </summary>
      /// <param name="transitions">The transitions.</param>
      public void AddTransitions(IEnumerable<Transition> transitions)
      {
         Transitions.UnionWith(transitions);
      }

      /// <summary>
      /// Removes a transition.
      /// </summary>
      /// <param name="transition">The transition.</param>
      public void RemoveTransition(Transition transition)
      {
         if (Transitions.Contains(transition))
         {
            Transitions.Remove(transition);
         }
      }

      /// <summary>
      /// Removes multiple transitions.
      /// </summary>
      /// <param name="transitions">The transitions.</param>
      public void RemoveTransitions(IEnumerable<Transition> transitions)
      {
         Transitions.ExceptWith(transitions);
      }

      /// <summary>
      /// Looks up a transition based on its name.
      /// </summary>
      /// <param name="name">The name of the transition to look for.</param>
      /// <returns>The requested <see cref="Transition"/>.</returns>
      public Transition GetTransition(string name)
      {
         // Returns null when no name matches; with duplicate names, which match comes first
         // depends on set order.
         return Transitions.FirstOrDefault(transition => transition.Name == name);
      }

      /// <summary>
      /// Adds the place.
      /// </summary>
      /// <param name="place">The place.</param>
      public void AddPlace(Place place)
      {
         if (!Places.Contains(place))
         {
            Places.Add(place);
         }
      }

      /// <summary>
      /// Adds multiple places.
      /// </summary>
      /// <param name="places">The places.</param>
      public void AddPlaces(IEnumerable<Place> places)
      {
         Places.UnionWith(places);
      }

      /// <summary>
      /// Removes a place.
      /// </summary>
      /// <param name="place">The place.</param>
      public void RemovePlace(Place place)
      {
         // Only set membership changes; arcs stored on the place and on its transitions stay until
         // UnlinkNodes removes them.
         if (Places.Contains(place))
         {
            Places.Remove(place);
         }
      }

      /// <summary>
      /// Removes multiple places.
      /// </summary>
      /// <param name="places">The places.</param>
      public void RemovePlaces(IEnumerable<Place> places)
      {
         Places.ExceptWith(places);
      }

      /// <summary>
      /// Links two nodes together if they are not already connected.
      /// </summary>
      /// <param name="from">The origin of the arc.</param>
      /// <param name="to">The destination of the arc.</param>
      public static void LinkNodes(Place from, Transition to)
      {
         // Both ends are updated so the place and transition views of the arc agree. Neither node
         // is added to Places or Transitions.
         from.AddOutTransition(to);
         to.AddInPlace(from);
      }

      /// <summary>
      /// Links two nodes together if they are not already connected.
      /// </summary>
      /// <param name="from">The origin of the arc.</param>
      /// <param name="to">The destination of the arc.</param>
      public static void LinkNodes(Transition from, Place to)
      {
         from.AddOutPlace(to);
         to.AddInTransition(from);
      }

      /// <summary>
      /// Unlinks two nodes together if they are connected.
      /// </summary>
      /// <param name="from">The origin of the arc.</param>
      /// <param name="to">The destination of the arc.</param>
      public static void UnlinkNodes(Place from, Transition to)
      {
         // Mirrors LinkNodes: both ends must drop the arc, or one side would still see it.
         from.RemoveOutTransition(to);
         to.RemoveInPlace(from);
      }

      /// <summary>
      /// Unlinks two nodes together if they are connected.
      /// </summary>
      /// <param name="from">The origin of the arc.</param>
      /// <param name="to">The destination of the arc.</param>
      public static void UnlinkNodes(Transition from, Place to)
      {
         from.RemoveOutPlace(to);
         to.RemoveInTransition(from);
      }

      /// <summary>
      /// True if a transition can fire again after its own firing (a cycle through the net).
      /// </summary>
      public override bool HasLoops()
      {
         // Each start transition gets a fresh visited set, so one search cannot hide a cycle
         // through another transition.
         return Transitions.Any(transition => Reaches(transition, transition, new HashSet<Transition>()));
      }

      /// <summary>
      /// Depth-first search over transition to place to transition steps. The visited set stops
      /// endless recursion on cycles that do not pass through target.
      /// </summary>
      private static bool Reaches(Transition from, Transition target, HashSet<Transition> visited)
      {
         foreach (var next in from.OutPlaces.SelectMany(place => place.OutTransitions))
         {
            // The target is checked before visited.Add, so returning to the start counts even
            // though it is never marked. For t1→p1→t2→p2→t1, t2 is marked, and then t1 matches the
            // target.
            if (next == target || (visited.Add(next) && Reaches(next, target, visited)))
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// True if a transition splits into several places (an AND split).
      /// </summary>
      public override bool HasParallelism()
      {
         // Only transition splits count. A place with several outgoing transitions is a choice,
         // not parallelism.
         return Transitions.Any(transition => transition.OutPlaces.Count > 1);
      }

      /// <summary>
      /// Returns the number of event nodes (i.e. transitions) of the Petri net.
      /// </summary>
      public override int NumberOfEventNodes()
      {
         // Includes unnamed transitions, unlike NumberOfActivities.
         return this.Transitions.Count;
      }      

      /// <summary>
      /// Gets all the labels of the model's transitions (i.e. activities).
      /// </summary>
      /// <value>
      /// The unique event identfiers.
      /// </value>
      [IgnoreDataMember()]
      public override HashSet<string> UniqueEventIdentfiers
      {
         get
         {
            // A new set is built on each get, so callers may change it without affecting the net.
            HashSet<string> identifiers = new HashSet<string>();
            foreach (var transition in this.Transitions)
            {
               // Transitions with null or empty names are skipped, and repeated names collapse
               // into one entry.
               if (!String.IsNullOrEmpty(transition.Name))
               {
                  if (!identifiers.Contains(transition.Name))
                  {
                     identifiers.Add(transition.Name);
                  }
               }
            }

            return identifiers;
         }
      }

      /// <summary>
      /// Gets the number of activity nodes (i.e. transitions) of the Petri net.
      /// </summary>
      /// <value>
      /// The number of event nodes.
      /// </value>
      [IgnoreDataMember()]
      public override int NumberOfActivities 
      {
         get 
         {
            // Counts named transitions, not distinct names: two transitions named "a" count as 2.
            return this.Transitions.Count(transition => !String.IsNullOrEmpty(transition.Name));
         }
      }
   }
}
