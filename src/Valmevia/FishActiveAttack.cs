/*
 * AI behaviour subclass that keeps its fish and, on each update, runs the base update and then
 * logs its name.
 */
namespace Valmevia
{
    public class FishActiveAttack : AIBase
    {
        Fish fish;
        public float tagerPos = 2f;
        public bool autoSkill = true;
        public FishActiveAttack() { }
        public FishActiveAttack(Fish f)
        {
            fish = f;
        }
        public override void OnUpdate()
        {
            base.OnUpdate();
            Debuger.Log("FishActiveAttack");
        }
    }
}
