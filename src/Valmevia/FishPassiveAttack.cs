/*
 * AI behaviour subclass that keeps its fish and only logs its name on each update.
 */
namespace Valmevia
{
    public class FishPassiveAttack : AIBase
    {
        Fish fish;
        public FishPassiveAttack(Fish f)
        {
            fish = f;
        }
        public override void OnUpdate()
        {
            Debuger.Log("FishPassiveAttack");
        }
    }
}
