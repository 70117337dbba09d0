using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
   /// <summary>
   /// A transition is a nod representing events.
   /// </summary>
   [Serializable]
   [DataContract(IsReference = true)]
   public class Transition : INode
   {
      /// <summary>
      /// The event identifier (I.e. name) of the transition.
      /// </summary>
      [DataMember]
      public string Name { get; set; }

      /// <summary>
      /// A set of incoming places.
      /// </summary>
      [DataMember]
      public HashSet<Place> InPlaces { get; private set; }
      
      /// <summary>
      /// A set of outgoing places.
      /// </summary>
      [DataMember]
      public HashSet<Place> OutPlaces { get; private set; }

      public Transition(string name)
      {
         Name = name;
         InPlaces = new HashSet<Place>();
         OutPlaces = new HashSet<Place>();
      }
      internal void AddInPlace(Place place)
      {
         if (!InPlaces.Contains(place))
         {
            InPlaces.Add(place);
         }
      }

      internal void AddInPlaces(IEnumerable<Place> places)
      {
         InPlaces.UnionWith(places);
      }

      internal void RemoveInPlace(Place place)
      {
         if (InPlaces.Contains(place))
         {
            InPlaces.Remove(place);
         }
      }

      internal void RemoveInPlaces(IEnumerable<Place> places)
      {
         InPlaces.ExceptWith(places);
      }

      internal void AddOutPlace(Place place)
      {
         if (!OutPlaces.Contains(place))
         {
            OutPlaces.Add(place);
         }
      }

      internal void AddOutPlaces(IEnumerable<Place> places)
      {
         OutPlaces.UnionWith(places);
      }

      internal void RemoveOutPlace(Place place)
      {
         if (OutPlaces.Contains(place))
         {
            OutPlaces.Remove(place);
         }
      }

      internal void RemoveOutPlaces(IEnumerable<Place> places)
      {
         OutPlaces.ExceptWith(places);
      }
            
      /// <summary>
      /// Determines wether the transition is silent (i.e. has no label).
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is silent; otherwise, <c>false</c>.
      /// </value>
      [IgnoreDataMember()]
      public bool IsSilent
      {
         get { return Name == String.Empty; }
      }
   }
}
