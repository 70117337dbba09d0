/*
 * Independent extension helpers for shuffling a list in place, point distances and unit vectors,
 * matrix-to-CSV text, finding the index of a maximum, dictionary and set insertion, StringBuilder
 * whitespace, and bounds-checked collection access. One helper saves a MailMessage to a file
 * through non-public System.Net.Mail types. None of them share state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Windows;

namespace PMCubeExplorer.Commons
{
    public static class ExtensionMethods
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            var rng = new Random();
            int n = list.Count;
            // Fisher–Yates: n walks down from Count, and position n is swapped with a random index
            // in 0..n, so each slot is fixed once. The last pass, at n = 0, swaps element 0 with
            // itself.
            while (n >= 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static double EuklidDifference(this Point p1, Point p2)
        {
            return (int) Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        public static double EuklidDifference(this Point p1)
        {
            // This is the vector's length from the origin: (3,4) gives 5.
            double d = Math.Pow(p1.X, 2) + Math.Pow(p1.Y, 2);
            d = Math.Sqrt(d);
            return d;
        }

        /// <summary>
        /// unit vector corrensponding to the line (pu,pv)
        /// </summary>
        public static Point GetUnitVector(this Point pu, Point pv)
        {
            var p = new Point(pv.X - pu.X, pv.Y - pu.Y);
            // A zero-length line, where pu equals pv, divides 0 by 0 and gives NaN coordinates.
            var abs = EuklidDifference(p);
            p = new Point(p.X/abs, p.Y/abs);
            return p;
        }

        public static string ToCsv<T>(this T[,] matrix, string separator)
        {
            var stringBuilder = new StringBuilder();
            // Rows are joined by "\n" and cells by separator, with no trailing newline:
            // {{1,2},{3,4}} with "," gives "1,2\n3,4".
            for (int index = 0; index < matrix.GetLength(0); index++)
            {
                if (index > 0)
                {
                    stringBuilder.Append("\n");
                }
                for (int i = 0; i < matrix.GetLength(1); i++)
                {
                    if (i > 0)
                        stringBuilder.Append(separator);
                    stringBuilder.Append(matrix[index, i].ToString());
                }
            }
            return stringBuilder.ToString();
        }

        public static int IndexOfMaxValue(this List<int> list)
        {
            var maxValue = int.MinValue;
            var maxIndex = -1;
            for (int index = 0; index < list.Count; index++)
            {
                // Because the test is ">=", ties go to the last index: [5,7,7] returns 2. An empty
                // list returns -1.
                if (list[index] >= maxValue)
                {
                    maxIndex = index;
                    maxValue = list[index];
                }
            }

            return maxIndex;
        }

        public static void AddOrUpdate<K, V>(this Dictionary<K, V> dictionary, K key, V value)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
        }

        public static void AddAll<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // Add skips items already in the set without raising an error.
                set.Add(item);
            }
        }

        public static StringBuilder NewLine(this StringBuilder sb)
        {
            sb.Append("\n");
            return sb;
        }

        public static StringBuilder Tab(this StringBuilder sb)
        {
            sb.Append("\t");
            return sb;
        }

        ///<summary>
        /// Peeks the element if the given index is valid, default(T) otherwise.
        /// </summary>
        public static T GetElement<T>(this ObservableCollection<T> queue, int index)
        {
            // A negative or out-of-range index gives default(T) instead of throwing.
            return index >= 0 && index < queue.Count ? queue[index] : default(T);
        }

        public static void SaveMailMessage(this MailMessage message, string filename, bool unsent)
        {
            Assembly assembly = typeof (SmtpClient).Assembly;

            using (var file = new FileStream(filename, FileMode.Create))
            {
                if (unsent)
                {
                    // Written before the message so that it becomes the first header line of the
                    // file.
                    byte[] unsentData = Encoding.ASCII.GetBytes("X-Unsent: 1\r\n");
                    file.Write(unsentData, 0, unsentData.Length);
                }
                // MailWriter is internal to the assembly that holds SmtpClient, so it is built by
                // reflection over the open file stream. The message's non-public Send then writes
                // the message into it.
                object mailWriter = ReflectionUtil.CreateInstance(assembly, "System.Net.Mail.MailWriter",
                    BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(Stream) }, new object[] { file });
                ReflectionUtil.InvokeMethod(message, "Send", BindingFlags.Instance | BindingFlags.NonPublic,
                    new[] { mailWriter.GetType(), typeof(bool), typeof(bool) }, new object[] { mailWriter, true, true });
                // This runs while the file stream is still open, before the using block disposes
                // it.
                ReflectionUtil.InvokeMethod(mailWriter, "Close", BindingFlags.Instance | BindingFlags.NonPublic, new Type[] { }, new object[] { });
            }
        }
    }
}
