/*
 * The comparison a filter applies between attribute and value.
 */
namespace PMCubeExplorer.DataSelection.Filter
{
    public enum FilterOperator
    {
        EqualTo,
        NotEqualTo,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo
    }
}
