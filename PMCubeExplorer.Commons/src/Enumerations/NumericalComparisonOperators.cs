/*
 * Six numeric comparison operators, each tagged with a Description attribute that holds its
 * symbol, for example ">=" for GreaterEqualsThan.
 */
namespace PMCubeExplorer.Commons.Enumerations
{
    /// <summary>
    /// Defines the binary comparison operators
    /// </summary>
    public enum NumericalComparisonOperators
    {       
        [Description("==")]
        Equals,
        [Description("!=")]
        NotEquals,
        [Description(">")]
        GreaterThan,
        [Description(">=")]
        GreaterEqualsThan,
        [Description("<")]
        LessThan,
        [Description("<=")]
        LessEqualsThan

    }
}
