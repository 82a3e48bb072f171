/*
 * Abstract base for game objects that pairs plain data (ID, name, score, level, a stored position)
 * with an optional scene object held in entityRoot. Pos only stores a vector, while EntityPos
 * reads and writes the root's transform and falls back to zero when there is no root. Subclasses
 * create the root in CreateView and the base ReleaseView destroys it. The movement, attack and
 * level hooks are empty here and are left to subclasses.
 */
using UnityEngine;
namespace Valmevia
{
    public abstract class Entity
    {
        protected GameObject entityRoot;
        protected uint entityID;
        public Transform EntityTransform
        {
            get
            {
                // Requires a root created by CreateView; with entityRoot null this access throws.
                return entityRoot.transform;
            }
        }
        public uint EntityID
        {
            get
            {
                return entityID;
            }
            set
            {
                entityID = value;
            }
        }
        public string Name
        {
            get;
            set;
        }

        private int score=0;
        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
            }
        }

        protected int level = 1;

        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }
        /// <summary>
        /// Stored only; setting it does not move the view, which is done through EntityPos.
        /// </summary>
        protected Vector3 pos = Vector3.zero;
        public Vector3 Pos
        {
            get
            {
                return pos;
            }
            set
            {
                pos = value;
            }
        }
        public Vector3 EntityPos
        {
            get
            {
                if (entityRoot != null)
                {
                    return entityRoot.transform.position;
                }
                return Vector3.zero;
            }
            set
            {
                if (entityRoot != null)
                {
                    entityRoot.transform.position = value;
                }
            }
        }

        public Entity()
        {
        }
        public Entity(Vector3 pos)
        {
            this.pos = pos;
        }

        public virtual void CreateView()
        {

        }
        public virtual void ReleaseView()
        {
            // Does nothing when no view was ever created.
            if (entityRoot != null)
            {
                GameObject.Destroy(entityRoot);
            }

        }

        public virtual void Move()
        {

        }
        public virtual void Move(int x,int y)
        {

        }
        public virtual void Attack()
        {

        }
        protected virtual void MoveTo(Vector3 targer, float time)
        {

        }
        protected virtual void Upgrade(int level)
        {

        }
        protected virtual void Demotion(int level)
        {

        }
    }
}
