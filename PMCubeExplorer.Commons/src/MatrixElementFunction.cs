/*
 * Callbacks for paired matrix iteration: element pairs, or both matrices with indexes.
 */
namespace PMCubeExplorer.Commons
{
    public delegate void MatrixElementFunction<T, U>(T element1, U element2);
    public delegate void MatrixFunction<T, U>(T[,] matrix1, U[,] matrix2, int x, int y);
}
