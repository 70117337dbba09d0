/*
 * Job result that carries the list of elements a job produced.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.Commons.Job
{
    public class ListJobResult<T> : IJobResult
    {
        public List<T> Elements { get; set; }

        public ListJobResult(List<T> elements)
        {
            Elements = elements;
        }
    }
}
