/*
 * Names three kinds of counter: Score, Crystals and Xp.
 */
namespace LANRIDOR
{
    public enum CounterType
    {
        Score,
        Crystals,
        Xp
    }
}
