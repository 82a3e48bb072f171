/*
 * AI behaviour subclass that keeps its fish and only logs its name on each update.
 */
namespace Valmevia
{
    public class FishPassiveDefense : AIBase
    {
        Fish fish;
        public FishPassiveDefense(Fish f)
        {
            fish = f;
        }
        public override void OnUpdate()
        {
            Debuger.Log("FishPassiveDefense");
        }
    }
}
