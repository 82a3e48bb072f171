/*
 * AI behaviour subclass that keeps its fish and only logs its name on each update.
 */
namespace Valmevia
{
    public class FishActiveDefense : AIBase
    {
        Fish fish;
        public FishActiveDefense(Fish f)
        {
            fish = f;
        }
        public override void OnUpdate()
        {
            Debuger.Log("FishActiveDefense");
        }

    }
}
