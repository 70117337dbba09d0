namespace PMCubeExplorer.Commons.Enumerations
{
    /// <summary>
    /// Converts an enum value to string using the Description field in the enum.
    /// </summary>
    public class NumericalComparisonOperatorsConverter : AbstractEnumValueConverter<NumericalComparisonOperators>
    {
    }
}
