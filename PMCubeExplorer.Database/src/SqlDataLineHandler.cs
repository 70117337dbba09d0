/*
 * Delegate form of a per-row handler receiving a DbDataReader.
 */
using System.Data.Common;

namespace PMCubeExplorer.Database
{
    public delegate void SqlDataLineHandler(DbDataReader reader);
}
