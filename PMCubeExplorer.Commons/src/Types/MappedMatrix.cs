using System.Collections.Generic;
using System.Text;

namespace PMCubeExplorer.Commons.Types
{
    /// <summary>
    /// This class represents a matrix type allowing to retrieve values through a key.
    /// </summary>
    /// <typeparam name="K">type of key used to store values</typeparam>
    /// <typeparam name="V">type of values stored in matrix</typeparam>
    public abstract class MappedMatrix<K, V>
    {
        /// <summary>
        /// Defines a delegate for merging matrices with generic types together
        /// </summary>
        public delegate T2 MappedMatrixMergeFunc<T2>(T2 val1, T2 val2);
        /// <summary>
        /// list of keys to represent cause-follower relationships wiithin the matrix. 
        /// Keys in list are ordered by traces.
        /// </summary>
        public List<K> Keys { get; private set; }

        /// <summary>
        /// a mapping from keys to indexes in the list of tasks. Each task can be referred to by its index in the matrix.
        /// The mapping is used to map a key to its index in the matrix.
        /// </summary>
        private Dictionary<K, int> KeyIndexMap { get; set; }

        /// <summary>
        /// a delegate that is to be called to inicialize values in the matrix
        /// </summary>
        protected abstract V InitValue();

        /// <summary>
        /// Values of the matrix, addressed by the indexes of cause and follower keys.
        /// </summary>
        protected V[,] Matrix { get; set; }
        /// <summary>
        /// This separator is used for both the header row and the data rows of ToCsv.
        /// </summary>
        private readonly string Separator = ";";

        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="keys">list of tasks that should be represented within the matrix. 
        /// Since the keys are easily accessible inside the event log, the reachability matrix is initialized with the values in the event log.</param>
        public MappedMatrix(List<K> keys)
        {
            // The list is stored by reference, so changing it later puts Keys out of step with the
            // matrix size and the index map.
            this.Keys = keys;
            Matrix = new V[keys.Count, keys.Count];
            for (var idx1 = 0; idx1 < keys.Count; ++idx1)
            {
                for (var idx2 = 0; idx2 < keys.Count; ++idx2)
                {
                    // InitValue is a virtual call made from the base constructor. Overrides
                    // therefore run before the subclass constructor body and must not depend on
                    // its state.
                    Matrix[idx1, idx2] = InitValue();
                }
            }
            // Duplicate keys make Dictionary.Add throw. The matrix has already been allocated at
            // that point, but the object is never returned.
            KeyIndexMap = calculateKeyIndexMap(keys);
        }

        /// <summary>
        /// Get value from matrix using cause and follower.
        /// </summary>
        /// <param name="cause">cause task</param>
        /// <param name="follower">follower task</param>
        /// <returns>value representing a relationship between cause and follower tasks</returns>
        public V GetValue(K cause, K follower)
        {
            // A key that is not in the matrix throws KeyNotFoundException.
            return Matrix[KeyIndexMap[cause], KeyIndexMap[follower]];
        }

        /// <summary>
        /// Set value in matrix based on cause and follower.
        /// </summary>
        /// <param name="cause">cause task</param>
        /// <param name="follower">follower task</param>
        /// <param name="value">new value representing the relationship between cause and follower tasks</param>
        public void SetValue(K cause, K follower, V value)
        {
            Matrix[KeyIndexMap[cause], KeyIndexMap[follower]] = value;
        }

        /// <summary>
        /// Serialize matrix.
        /// </summary>
        /// <returns>string in csv format</returns>
        public string ToCsv()
        {
            var result = new StringBuilder();

            //add first row
            foreach (var key in Keys)
            {
                // The header row starts with an empty cell, so each column key lines up above its
                // column of values.
                result.Append(Separator).Append(key);
            }

            //add other rows and columns
            foreach (var key in Keys)
            {
                // Rows are separated by "\n" only. Keys and values are written unquoted, so a key
                // containing ";" breaks the columns.
                result.Append("\n").Append(key);
                foreach (var key2 in Keys)
                {
                    result.Append(Separator).Append(this.GetValue(key, key2));
                }
            }

            return result.ToString();
        }

        /// <summary>        
        /// Merge matrix with another matrix. Any value at <1,1>, <1,2>, <1,3>, ..., <i,i+1> of the first matrix is calculated together with value at the same position of the second matrix.
        /// The function to be used for clculating new value at each position is provided via mergeFunction.
        /// For example to calculate addition of two matrices mergeFunc method can be passed as a lambda expression:
        ///      matrix1.MergeWith(matrix2, (val1, val2) => val1 + val2);
        /// 
        /// Note that the matrix calling MergeWith will be modified.
        /// Also that the matrix passed must contain the same keys as the matrix invoking MergeWith and also in the same order!!!
        /// </summary>
        /// <param name="otherMatrix">matrix to be merged with current matrix</param>
        /// <param name="mergeFunc">function calculating new values from both matrices</param>
        public void MergeWith(MappedMatrix<K, V> otherMatrix, MappedMatrixMergeFunc<V> mergeFunc)
        {
            // The loop iterates over this matrix's keys and looks each one up in otherMatrix by
            // key. A key missing from otherMatrix throws KeyNotFoundException.
            foreach (var key1 in Keys)
            {
                foreach (var key2 in Keys)
                {
                    var newValue = mergeFunc(GetValue(key1, key2), otherMatrix.GetValue(key1, key2));
                    this.SetValue(key1, key2, newValue);
                }
            }
        }


        /// <summary>
        /// Calculate mapping for keys to indexes. This is mainly for performance.
        /// If thousands of relationships between keys is evaluated each time, the relationship must be mapped to an index in the helper matrix.
        /// </summary>
        /// <param name="keys">list of keys from which map should be created</param>
        /// <returns>a mapping from keys to indexes</returns>
        private Dictionary<K, int> calculateKeyIndexMap(List<K> keys)
        {
            var map = new Dictionary<K, int>();
            for (var idx = 0; idx < keys.Count; ++idx)
            {
                map.Add(keys[idx], idx);
            }
            return map;
        }
    }
}
