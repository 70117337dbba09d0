/*
 * Contract for turning one process model into another.
 */
namespace PMCubeExplorer.ProcessModel.Converter
{
    public interface IConverter
    {
        IProcessModel Convert(IProcessModel processModel);
    }
}
