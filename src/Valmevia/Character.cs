/*
 * Entity subclass that adds a movement speed defaulting to 1.2 and builds no view in CreateView;
 * ReleaseView still destroys any base root object.
 */
using UnityEngine;
namespace Valmevia
{
    public class Character : Entity
    {

        protected float moveSpeed = 1.2f;
        public float MoveSpeed
        {
            get
            {
                return moveSpeed;
            }
            set
            {
                moveSpeed = value;
            }
        }

        public override void CreateView()
        {
        }
        public override void ReleaseView()
        {
            base.ReleaseView();
        }
    }
}
