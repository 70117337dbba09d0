using ProMiNET.Logging;
using System;
using XesNet.Model;

namespace ProMiNET.WorkflowAssistance.LogInspection
{
    /// <summary>
    /// Representation of a result for one <see cref="IXAttribute"/>.   
    /// </summary>
    public class AttributeResult
    {
        /// <summary>
        /// A negative value marks that the percentage is derived from the counts, not given.
        /// </summary>
        private readonly double mPercentage = -1;

        /// <summary>
        /// Constructor for an <see cref="AttributeResult"/>.
        /// </summary>
        /// <param name="pXAttribute">
        /// The often appearing <see cref="IXAttribute"/>.
        /// </param>
        /// <param name="pOverallCount">
        /// The count of all situations in the <see cref="Model.XLog"/>.
        /// </param>
        /// <param name="pContainingCount">
        /// The count of all situations in the <see cref="Model.XLog"/> where the <see cref="IXAttribute"/> appeared.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// iff pXAttributes is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// iff pOverallCount is smaller than pContainingCount.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// iff pContainingCount is smaller than 0.
        /// </exception>
        public AttributeResult(IXAttribute pXAttribute, long pOverallCount, long pContainingCount)
        {
            if (pXAttribute == null)
            {
                var exception = new ArgumentNullException("Attribute is null!", "pXAttributes");
                LogUtils.Log(LogLevel.Error, "Attribute must be instantiated.", exception);
                throw exception;
            }

            // This is checked before the negative test, so a negative containing count that also
            // exceeds the overall count raises this exception.
            if (pOverallCount < pContainingCount)
            {
                var exception = new ArgumentException("The overall count is smaller than the containing count.");
                LogUtils.Log(LogLevel.Error, "The overall count must be greater than the containing count or at least equal.", exception);
                throw exception;
            }

            if (pContainingCount < 0)
            {
                var exception = new ArgumentException("The containing count is to small.", "pContainingCount");
                LogUtils.Log(LogLevel.Error, "The containing count must be greater than -1.", exception);
                throw exception;
            }

            XAttribute = pXAttribute;
            OverallCount = pOverallCount;
            ContainingCount = pContainingCount;
        }

        /// <summary>
        /// Constructor for an <see cref="AttributeResult"/>.
        /// </summary>
        /// <param name="pXAttribute">The often appearing <see cref="IXAttribute"/>.</param>
        /// <param name="pPercentage"></param>
        /// <exception cref="ArgumentNullException">
        /// iff pXAttributes is null.
        /// </exception>
        public AttributeResult(IXAttribute pXAttribute, double pPercentage)
        {
            if (pXAttribute == null)
            {
                var exception = new ArgumentNullException("Attribute is null!", "pXAttributes");
                LogUtils.Log(LogLevel.Error, "Attribute must be instantiated.", exception);
                throw exception;
            }
            // Values from -1 to just under 0 are accepted but stored as negative. Percentage then
            // falls back to the counts, which are -1/-1 and give 100.
            if (pPercentage < -1 || pPercentage > 100)
            {
                var exception = new ArgumentException(String.Format("Percentage must lie between 0 an 100, but was '{0}'", pPercentage), "pPercentage");
                LogUtils.Log(LogLevel.Error, String.Format("Can't instantiate AttributeResult because percentage must lie between 0 an 100, but was '{0}'!", pPercentage), exception);
                throw exception;
            }
            
            XAttribute = pXAttribute;
            mPercentage = pPercentage;
            // -1 marks that the counts are unknown when only a percentage is given.
            OverallCount = -1;
            ContainingCount = -1;
        }


        /// <summary>
        /// The often appearing <see cref="IXAttribute"/>.
        /// </summary>
        public IXAttribute XAttribute { get; private set; }

        /// <summary>
        /// The count of all situations in the <see cref="Model.XLog"/>.
        /// </summary>
        public long OverallCount { get; private set; }

        /// <summary>
        /// The count of all situations in the <see cref="Model.XLog"/> where the <see cref="IXAttribute"/> appeared.
        /// </summary>
        public long ContainingCount { get; private set; }

        /// <summary>
        /// The percentage rate of all situations in the <see cref="Model.XLog"/> where the <see cref="IXAttribute"/> appeared.
        /// </summary>
        public double Percentage
        {
            get
            {
                // Example: 3 of 12 situations gives 3/12*100 = 25. When both counts are 0 the
                // division yields NaN, not an exception.
                if (mPercentage < 0)
                {
                    return (double)ContainingCount/OverallCount*100;
                }
                else return mPercentage;
            }
        }
    }
}
