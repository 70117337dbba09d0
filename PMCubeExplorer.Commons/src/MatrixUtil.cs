/*
 * Extension helpers for two-dimensional arrays: copying, comparing sizes, iterating over one
 * matrix or two matrices in step, flattening and filling. Every loop runs dimension 0 in the outer
 * loop and dimension 1 in the inner loop, so callbacks and ToList see the elements row by row.
 * Both IterateSimultanously overloads call EqualSize first and throw DifferentMatrixSizeException
 * when the shapes differ or either matrix is null.
 */
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.Commons
{
    public static class MatrixUtil
    {
        /// <summary>
        /// The copy is shallow: reference-type elements are shared with the source. A null matrix
        /// returns null instead of throwing.
        /// </summary>
        public static T[,] Copy<T>(this T[,] matrix)
        {
            if (matrix == null)
            {
                return null;
            }
            else
            {
                var rowLength = matrix.GetLength(0);
                var columnLength = matrix.GetLength(1);
                var result = new T[rowLength, columnLength];
                for (var rowIdx = 0; rowIdx < rowLength; ++rowIdx)
                {
                    for (var colIdx = 0; colIdx < columnLength; ++colIdx)
                    {
                        result[rowIdx, colIdx] = matrix[rowIdx, colIdx];
                    }
                }
                return result;
            }
        }

        public static bool EqualSize<T, U>(this T[,] selfRef, U[,] matrix)
        {
            // Each dimension is compared on its own, so a 2x3 and a 3x2 matrix give false even
            // though both have six cells. Null on either side also gives false.
            return selfRef != null && matrix != null && selfRef.GetLength(0) == matrix.GetLength(0) && selfRef.GetLength(1) == matrix.GetLength(1);
        }

        public static void IterateSimultanously<T, U>(this T[,] selfRef, U[,] matrix, MatrixElementFunction<T, U> func)
        {
            if (!EqualSize(selfRef, matrix))
            {
                throw new DifferentMatrixSizeException();
            }

            for (var xIdx = 0; xIdx < selfRef.GetLength(0); ++xIdx)
            {
                for (var yIdx = 0; yIdx < selfRef.GetLength(1); ++yIdx)
                {
                    // func receives only the element values, so it cannot replace cells. The
                    // overload that takes MatrixFunction passes both matrices and the indexes, so
                    // it can write into them.
                    func(selfRef[xIdx, yIdx], matrix[xIdx, yIdx]);
                }
            }
        }

        public static void IterateSimultanously<T, U>(this T[,] selfRef, U[,] matrix, MatrixFunction<T, U> func)
        {
            if (!EqualSize(selfRef, matrix))
            {
                throw new DifferentMatrixSizeException();
            }

            for (var xIdx = 0; xIdx < selfRef.GetLength(0); ++xIdx)
            {
                for (var yIdx = 0; yIdx < selfRef.GetLength(1); ++yIdx)
                {
                    func(selfRef, matrix, xIdx, yIdx);
                }
            }
        }

        public static int CountElements<T>(this T[,] matrix)
        {
            // The result is the product of both lengths, for example 12 for a 3x4 matrix. Calling
            // it on a null matrix throws NullReferenceException.
            return matrix.GetLength(0) * matrix.GetLength(1);
        }

        public static void ForEach<T>(this T[,] matrix, Action<T> action)
        {
            for (var xIdx = 0; xIdx < matrix.GetLength(0); ++xIdx)
            {
                for (var yIdx = 0; yIdx < matrix.GetLength(1); ++yIdx)
                {
                    action(matrix[xIdx, yIdx]);
                }
            }
        }

        public static List<T> ToList<T>(this T[,] matrix)
        {
            var dimX = matrix.GetLength(0);
            var dimY = matrix.GetLength(1);
            var result = new List<T>();
            for (var xIdx = 0; xIdx < dimX; ++xIdx)
            {
                for (var yIdx = 0; yIdx < dimY; ++yIdx)
                {
                    // Null cells are skipped, so the list can be shorter than CountElements.
                    // Value-type elements are never null, so all of them are kept.
                    if (matrix[xIdx, yIdx] != null)
                    {
                        result.Add(matrix[xIdx, yIdx]);
                    }
                }
            }
            return result;
        }

        public static T[,] Init<T>(int xLength, int yLength, T initValue)
        {
            var matrix = new T[xLength, yLength];
            for (var xIdx = 0; xIdx < xLength; ++xIdx)
            {
                for (var yIdx = 0; yIdx < yLength; ++yIdx)
                {
                    // Every cell gets the same initValue, so with a reference type all cells point
                    // to one shared object.
                    matrix[xIdx, yIdx] = initValue;
                }
            }
            return matrix;
        }
    }
}
