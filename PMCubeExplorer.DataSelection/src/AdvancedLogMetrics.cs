/*
 * Computes, for each ordered pair of task names, the mean time from an event to the event that
 * directly follows it in the same case. Summed durations and pair counts are kept in two parallel
 * matrices over every trace and case, and each sum is then divided by its count.
 */
using System.Collections.Generic;
using PMCubeExplorer.Commons.Types;
using log4net;

namespace PMCubeExplorer.DataSelection
{
	public class AdvancedLogMetrics
	{
		private static readonly ILog _Logger = LogManager.GetLogger(typeof(AdvancedLogMetrics));

		public AdvancedLogMetrics()
		{
		}

		/// <summary>
		/// Calculates the average duration between every pair of tasks
		/// </summary>
		/// <param name="eventLog">An event log.</param>
		/// <param name="taskNames">The names of tasks to check.</param>
		public static TimespanTaskMatrix MeanRelationDuration(SimpleEventLog eventLog, List<string> taskNames)
		{
			var util = new TimestampUtil(eventLog);

			// For subsequent tasks, collect the durations
			var matrix = new TimespanTaskMatrix(taskNames);
			var followCount = new IntTaskMatrix(taskNames);

			foreach(var trace in eventLog.Keys)
			{
				// eventLog[trace] is used as the number of cases sharing this trace, and case_
				// selects that case's event at each position.
				for(int case_ = 0; case_ < eventLog[trace]; case_++)
				{
					// Stops one short of the end so that evt_ + 1 stays in range, so a trace with
					// fewer than two positions adds nothing.
					for(int evt_ = 0; evt_ < trace.Count - 1; evt_++)
					{
						var evt = trace[evt_].Events[case_];
						var followingEvent = trace[evt_ + 1].Events[case_];

						if(util.HasTimeStamp(evt) && util.HasTimeStamp(followingEvent))
						{
							var current = trace[evt_].Name;
							var following = trace[evt_ + 1].Name;

							var start = util.GetTimestamp(evt);
							var end = util.GetTimestamp(followingEvent);
							var duration = end - start;

							// A negative duration is only logged here and is still added to the
							// sum below.
							if(_Logger.IsErrorEnabled)
								if(duration.TotalMilliseconds < 0)
									_Logger.ErrorFormat("wrong event order:\ncurrent timestamp: {0}\nfollower timestamp: {1}\nduration: {2}", start, end, duration);

							matrix.Increment(current, following, duration);
							// A pair is counted only when both events carry timestamps, so the
							// divisor matches the durations summed.
							followCount.Increment(current, following, 1);
						}
					}
				}
			}

			// Divide each duration
			foreach(var first in taskNames)
				foreach(var second in taskNames)
				{
					var count = followCount.GetValue(first, second);

					// Pairs that never directly follow each other are skipped, which avoids
					// dividing by zero. For example, durations of 2 s and 4 s for A→B become 6 s /
					// 2 = 3 s.
					if(count > 0)
						matrix.DivideBy(first, second, count);
				}

			return matrix;
		}
	}
}
