using System;
using System.Collections.Generic;

namespace PMCubeExplorer.Commons.Types
{
    public abstract class TaskMatrix<T>: MappedMatrix<string, T>
    {
        protected abstract override T InitValue();

        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="tasks">list of tasks that should be represented within the matrix.</param>
        public TaskMatrix(List<string> tasks)
            : base(tasks)
        {

        }
    }

    /// <summary>
    /// This matrix allows to retrieve reachability of thee elements
    /// </summary>
    public class BoolTaskMatrix: TaskMatrix<bool>
    {
        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="tasks">list of tasks that should be represented within the matrix.</param>
        public BoolTaskMatrix(List<string> tasks)
            : base(tasks)
        {

        }

        protected override bool InitValue()
        {
            return false;
        }
    }

    /// <summary>
    /// This matrix allows to retrieve reachability of thee elements
    /// </summary>
    public class DoubleTaskMatrix: TaskMatrix<double>
    {
        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="tasks">list of tasks that should be represented within the matrix.</param>
        public DoubleTaskMatrix(List<string> tasks)
            : base(tasks)
        {

        }

        protected override double InitValue()
        {
            return 0;
        }
    }

    /// <summary>
    /// This matrix allows to retrieve reachability of thee elements
    /// </summary>
    public class IntTaskMatrix : TaskMatrix<int>
    {
        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="tasks">list of tasks that should be represented within the matrix.</param>
        public IntTaskMatrix(List<string> tasks)
            : base(tasks)
        {

        }

        /// <summary>
        /// Increments a matrix cell by one.
        /// </summary>
        /// <param name="cause">cause task</param>
        /// <param name="follower">follower task</param>
        public void Increment(string cause, string follower)
        {
            Increment(cause, follower, 1);
        }

        /// <summary>
        /// increment cell value in matrix.
        /// </summary>
        /// <param name="cause">cause of value to be incremented</param>
        /// <param name="follower">follower of value to be incremented</param>
        /// <param name="number">increment value</param>
        public void Increment(string cause, string follower, int number)
        {
            var value = GetValue(cause, follower);
            // Integer addition is unchecked here, so it wraps around on overflow.
            SetValue(cause, follower, value + number);
        }

        protected override int InitValue()
        {
            return 0;
        }

        public int MaxValue()
        {
            // The search starts at 0, so a matrix with only negative values or no cells returns 0.
            var result = 0;
            for (var xIdx = 0; xIdx < Matrix.GetLength(0); ++xIdx)
            {
                for (var yIdx = 0; yIdx < Matrix.GetLength(1); ++yIdx)
                {
                    if (Matrix[xIdx, yIdx] > result)
                    {
                        result = Matrix[xIdx, yIdx];
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// This matrix allows to retrieve reachability of thee elements
    /// </summary>
    public class TimespanTaskMatrix : TaskMatrix<TimeSpan>
    {
        protected override TimeSpan InitValue()
        {
            return TimeSpan.Zero;
        }

        /// <summary>
        /// increment cell value in matrix.
        /// </summary>
        /// <param name="cause">cause of value to be incremented</param>
        /// <param name="follower">follower of value to be incremented</param>
        /// <param name="number">increment value</param>
        public void Increment(string cause, string follower, TimeSpan number)
        {
            var value = GetValue(cause, follower);
            // TimeSpan addition throws OverflowException when the result exceeds the TimeSpan
            // range.
            SetValue(cause, follower, value + number);
        }

        /// <summary>
        /// C'tor for creating a task matrix based on a number of tasks.
        /// </summary>
        /// <param name="tasks">list of tasks that should be represented within the matrix.</param>
        public TimespanTaskMatrix(List<string> tasks)
            : base(tasks)
        {

        }

        public void DivideBy(string cause, string follower, double number)
        {
            var value = GetValue(cause, follower);
            // The value is divided as a double in milliseconds. FromMilliseconds rounds to whole
            // milliseconds on .NET Framework, so sub-millisecond parts are lost. Dividing by 0
            // gives infinity, and FromMilliseconds then throws.
            var totalMilliseconds = value.TotalMilliseconds / number;
            var resultTimeSpan = TimeSpan.FromMilliseconds(totalMilliseconds);
            SetValue(cause, follower, resultTimeSpan);
        }

        public TimeSpan MinValue(bool ignoreDefaultValue)
        {
            // This starting value is returned unchanged when there are no keys, or when every cell
            // is zero and zero values are ignored.
            var result = new TimeSpan(Int64.MaxValue);

            foreach (var cause in Keys)
            {
                foreach (var follower in Keys)
                {
                    var value = GetValue(cause, follower);
                    if (value < result)
                    {
                        // With ignoreDefaultValue set, cells still at TimeSpan.Zero, which means
                        // they were never incremented, are skipped.
                        if (!ignoreDefaultValue || value != default(TimeSpan))
                        {
                            result = value;
                        }
                    }
                }
            }
            return result;
        }

        public TimeSpan MaxValue()
        {
            // Starting at Zero means negative durations never become the maximum.
            var result = TimeSpan.Zero;

            foreach (var cause in Keys)
            {
                foreach (var follower in Keys)
                {
                    var value = GetValue(cause, follower);
                    if (value > result)
                    {
                        result = value;
                    }
                }
            }
            return result;
        }
    }
}
