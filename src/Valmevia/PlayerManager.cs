/*
 * PlayerManager is a singleton whose Initialize does nothing; it holds a player ID and an
 * InMapScene flag. PlayerEvents lists event name strings for movement, score, attack, position and
 * level updates.
 */
namespace Valmevia
{
    public class PlayerManager : MonoSingleton<PlayerManager>
    {
        private int PlayerId = 1;
        public bool InMapScene = false;

        public override void Initialize()
        {
        }
    }


    public class PlayerEvents
    {
        public static readonly string Move = "Move";
        public static readonly string UpdateScore = "UpdateScore";
        public static readonly string PlayerScoreUpdate = "PlayerScoreUpdate";
        public static readonly string PlayerOnAttack= "PlayerOnAttack";
        public static readonly string PlayerUpdatePos = "PlayerUpdatePos";
        public static readonly string PlayerAttackScore = "PlayerAttackScore";
        public static readonly string PlayerUpdateLevel = "PlayerUpdateLevel";
    }
}
