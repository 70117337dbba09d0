/*
 * Exception with a fixed message for matrices whose sizes differ.
 */
using System;

namespace PMCubeExplorer.Commons
{
    internal class DifferentMatrixSizeException : Exception
    {
        public DifferentMatrixSizeException() : base("matrices are of different size")
        {
        }
    }
}
