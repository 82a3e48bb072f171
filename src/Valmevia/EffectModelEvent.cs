/*
 * Holds the event name posted by EffectManager when an effect is unlocked.
 */
namespace Valmevia
{
    public class EffectModelEvent
    {
        public static readonly string UnLockEffect = "UnLockEffect";
    }
}
