using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
   /// <summary>
   /// Dictionary that maps places to tokens in a marking.
   /// </summary>
   [Serializable]
   public class Marking : Dictionary<Place, int>
   {
      /// <summary>
      /// Determines whether the <see cref="Marking"/> contains a token in the specified place.
      /// </summary>
      /// <param name="place">The <see cref="Place"/> to be tested.</param>
      /// <returns>
      ///   <c>true</c> if the <see cref="Marking"/> contains a token in <paramref name="place"/>; otherwise, <c>false</c>.
      /// </returns>
      public bool HasToken(Place place)
      {
         // A place with no entry and a place whose count has dropped to zero both count as holding
         // no token.
         return ContainsKey(place) && this[place] > 0;
      }

      /// <summary>
      /// Adds a token in the specified place.
      /// </summary>
      /// <param name="place">The <see cref="Place"/> to receive the token.</param>
      public void AddToken(Place place)
      {
         // The first token for a place creates its entry with a count of 1.
         if (ContainsKey(place))
         {
            this[place]++;
         }
         else
         {
            this.Add(place, 1);
         }
      }

      /// <summary>
      /// Removes a token from the specified place.
      /// </summary>
      /// <param name="place">The <see cref="Place"/> that will lose a token.</param>
      public int RemoveToken(Place place)
      {
         // Counts never go below zero here; a place emptied this way stays as a key with value 0.
         if (ContainsKey(place) && this[place] > 0)
         {
            this[place]--;
            // Returns the remaining count, e.g. 2 tokens before the call gives 1.
            return this[place];
         }
         else
         {
            throw new MissingTokenException();
         }
      }

      /// <summary>
      /// Adds counts place by place and leaves otherMarking unchanged, e.g. {p:1} merged with {p:2,
      /// q:1} gives {p:3, q:1}.
      /// </summary>
      public void MergeWith(Marking otherMarking)
      {
         foreach (var place in otherMarking.Keys)
         {
            if (ContainsKey(place))
               this[place] += otherMarking[place];
            else
               Add(place, otherMarking[place]);
         }            
      }

      /// <summary>
      /// Counts the number of tokens in the marking.
      /// </summary>
      public int CountTokens()
      {
         // Zero-count entries add nothing, so the result equals the number of tokens actually
         // held.
         return this.Values.Sum();
      }

      public void MultiplyWith(int frequency)
      {
         // Keys are copied first so the dictionary is written while iterating the copy, not its
         // own key collection. Frequency 3 turns {p:2} into {p:6}; frequency 0 keeps every key
         // with zero tokens.
         foreach (var place in this.Keys.ToList())
         {
            this[place] *= frequency;
         }
      }
   }

   class MissingTokenException
      : Exception
   {
      public MissingTokenException()
         : base("Marking does not contain a token for the place.")
      { }
   }
}
