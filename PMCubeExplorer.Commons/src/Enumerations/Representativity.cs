namespace PMCubeExplorer.Commons.Enumerations
{
     /// <summary>
     /// This enum classifies all rules according to their highest level of representativeness.
     /// </summary>
     public enum Representativity
     {
         /// <summary>
         /// Ordered from least to most biased, so the integer values rise with bias.
         /// </summary>
         Representative,
         PossiblyBiased,
         NotRepresentative
     }
}
