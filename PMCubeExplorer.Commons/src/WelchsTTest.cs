/*
 * Two-sided Welch t-test for two samples, each given as a dictionary from value to frequency.
 * TestEqualMeanHypothesis gets sizes, means and variances from MathUtil. It then builds the t
 * statistic and the Welch degrees of freedom and passes both to Student. Student turns t into a z
 * value and doubles the lower tail from Gauss. The result is a probability in [0, 1]; small values
 * speak against equal means.
 */
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.Commons
{
    public static class WelchsTTest
    {
        /// <summary>
        /// Calculate standard normal distribution function.
        /// 
        /// Algorithm from http://www.electronics-radio.com/articles/mathematical-algorithms/integral-of-normal-distribution-accuracy-gaussian/comment-page-1.php
        /// </summary>
        public static double Gauss(double z)
        {
            double ret;
            // For z = 0, ret stays 0 and the final return gives (1 - 0) / 2 = 0.5.
            if (z == 0.0)
                ret = 0.0;
            else {
                // ret is built for |z| only. The sign is applied at the return.
                var y = Math.Abs(z) / 2;
                // From |z| >= 6 onward, ret is clamped to 1, so Gauss returns exactly 1 or 0.
                if (y >= 3.0) ret = 1.0;
                else if (y < 1.0) {
                    var w = y * y;
                    ret = ((((((((0.000124818987 * w
                                 - 0.001075204047) * w + 0.005198775019) * w
                              - 0.019198292004) * w + 0.059054035642) * w
                           - 0.151968751364) * w + 0.319152932694) * w
                        - 0.531923007300) * w + 0.797884560593) * y * 2.0;
                }
                else {
                    // This branch covers 2 <= |z| < 6. y is shifted to centre the polynomial.
                    y -= 2.0;
                    ret = (((((((((((((-0.000045255659 * y
                                + 0.000152529290) * y - 0.000019538132) * y
                             - 0.000676904986) * y + 0.001390604284) * y
                          - 0.000794620820) * y - 0.002034254874) * y
                       + 0.006549791214) * y - 0.010557625006) * y
                    + 0.011630447319) * y - 0.009279453341) * y
                    + 0.005353579108) * y - 0.002141268741) * y
                    + 0.000535310849) * y + 0.999936657524;
                }
            }

            // This maps the symmetric ret to the cumulative value. For a ret r, z gives (r + 1) /
            // 2 and -z gives (1 - r) / 2, so the two add up to 1.
            return z > 0.0 ? (ret + 1.0) / 2.0 : (1.0 - ret) / 2.0;
        }

        /// <summary>
        /// Calculate Student's T-test.
        /// 
        /// Algorithm from http://www.efunda.com/math/Excel_Statistics/StatisticalFunctions/tdist.cfm
        /// </summary>
        public static double Student(double t, double df)
        {
            // t is squared, so the sign of the t statistic does not matter. This makes the test
            // two-sided.
            t *= t;
            var w = t / df;
            var w2 = w + 1.0;
            // For very small w the logarithm is skipped and w is kept, because log(1 + w) is
            // nearly w there.
            if (w > 1.0e-6) w = Math.Log(w2);
            var oddP = df - 0.5;
            w2 = 48.0 * oddP * oddP;
            w = oddP * w;
            w = (((((-0.4 * w - 3.3) * w - 24.0) * w - 85.5) /
                (0.8 * w * w + 100.0 + w2) + w + 3.0) / w2 + 1.0) * Math.Sqrt(w);
            // Doubling the lower tail of -w counts both tails.
            return 2.0 * Gauss(-w);
        }

        /// <summary>
        /// Calculate Welch's T-test to determine if two samples could have the same mean.
        /// 
        /// Algorithm from http://en.wikipedia.org/wiki/Welch%27s_t_test
        /// </summary>
        public static double TestEqualMeanHypothesis(Dictionary<double, int> sample1, Dictionary<double, int> sample2)
        {
            // Each sample needs at least two observations, because Variance and DegreeOfFreedom
            // divide by size - 1.
            var sampleSize1 = MathUtil.SampleSize(sample1);
            var sampleSize2 = MathUtil.SampleSize(sample2);
            var mean1 = MathUtil.Mean(sample1, sampleSize1);
            var mean2 = MathUtil.Mean(sample2, sampleSize2);
            var variance1 = MathUtil.Variance(sample1, sampleSize1, mean1);
            var variance2 = MathUtil.Variance(sample2, sampleSize2, mean2);
            var tStatistics = WelchsTTest.TStatistics(mean1, mean2, variance1, variance2, sampleSize1, sampleSize2);
            var df = WelchsTTest.DegreeOfFreedom(variance1, variance2, sampleSize1, sampleSize2);
            return WelchsTTest.Student(tStatistics, df);
        }

        /// <summary>
        /// Calculate the T-statistics.
        /// </summary>
        private static double TStatistics(double mean1, double mean2, double variance1, double variance2, int sampleSize1, int sampleSize2)
        {
            var numerator = mean1 - mean2;
            // Each variance is scaled by its own sample size, so the variances are not assumed
            // equal.
            var denominator = Math.Sqrt((variance1 / sampleSize1) + (variance2 / sampleSize2));
            return numerator / denominator;
        }

        /// <summary>
        /// Calculate the degree of freedom.
        /// </summary>
        private static double DegreeOfFreedom(double variance1, double variance2, int sampleSize1, int sampleSize2)
        {
            var squaredStandardError1 = variance1 / sampleSize1;
            var squaredStandardError2 = variance2 / sampleSize2;
            // Worked example: with variances 4 and 9 and sizes 5 and 10, the squared errors are
            // 0.8 and 0.9. The numerator is 1.7² = 2.89 and the denominators are 0.64 / 4 = 0.16
            // and 0.81 / 9 = 0.09, so df = 2.89 / 0.25 = 11.56.
            var numerator = MathUtil.Square(squaredStandardError1 + squaredStandardError2);
            var denominator1 = MathUtil.Square(squaredStandardError1) / (sampleSize1 - 1);
            var denominator2 = MathUtil.Square(squaredStandardError2) / (sampleSize2 - 1);
            return numerator / (denominator1 + denominator2);
        }

    }
}
