/*
 * Names three mining kinds, numbered Discovery 0, Conformance 1 and Enhancement 2.
 */
namespace ProMiNET.Miner.Enums
{
    public enum MiningType
    {
        Discovery,
        Conformance,
        Enhancement
    }
}
