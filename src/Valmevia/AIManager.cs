/*
 * Drives a monster fish each frame by switching between patrolling and chasing. Update keeps two
 * timers. Every SearchTime seconds it clears the target and calls SearchFish, which asks
 * GetAtkEntity for the lowest-scoring entity in range whose score is below this fish's, then picks
 * Attack or Patrol at random. Separately, once a target has been held for ChaseTime seconds it is
 * dropped and the state goes back to Patrol. The chosen state then runs FishPatrol or AttackFish,
 * which steer the fish through its Rotate and Move methods or by setting EntityPos.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
namespace Valmevia
{
    public class AIManager : MonoBehaviour
    {
        Fish fish;
        float horVal;
        float verVal;
        int tagY;
        int tagX;
        /// <summary>
        /// Update dereferences the fish, so it must be set before the first frame; Fish.AddAI calls
        /// this right after AddComponent.
        /// </summary>
        public void OnInit(Fish f)
        {
            fish = f;
        }
        void Awake()
        {

        }
        /// <summary>
        /// Scans every entity and keeps the one with the lowest Score among those whose squared
        /// distance is under AtkRang squared and whose Score is below this fish's. On ties the
        /// first one found is kept, and null means there is no candidate. The fish itself can never
        /// win, because its score is not below its own. Example: with own score 8 and entities
        /// scoring 5 and 2 in range, the score-2 entity is returned.
        /// </summary>
        public Entity GetAtkEntity()
        {
            List<Entity> entities = MonoSingleton<EntityManager>.Instance.GetAllEntitie();
            Entity entity = null;
            for (int i = 0; i < entities.Count; i++)
            {
                if ((fish.EntityPos - entities[i].EntityPos).sqrMagnitude < fish.config.AtkRang * fish.config.AtkRang)
                {
                    if (entities[i].Score < fish.Score)
                    {
                        if (entity != null)
                        {
                            if (entity.Score > entities[i].Score)
                            {
                                entity = entities[i];
                            }
                        }
                        else
                        {
                            entity = entities[i];
                        }

                    }
                }
            }
            return entity;
        }
        #region
        Fish atkFish;
        AIStat statAI = AIStat.None;
        float lastChangeAngle = 0f;
        float changeAngle = 2f;
        float lastAtkTime = 0f;
        /// <summary>
        /// Resets horVal and verVal on each call, then does nothing while isMove is false, as it is
        /// during GoToBack. A zero lastChangeAngle marks the first patrol call, which picks a
        /// heading at once; after that a new heading is picked every changeAngle (2) seconds. The
        /// fish is rotated to the exact random angle but moved only by the signs tagX and tagY, so
        /// it travels along one of eight directions. A component that comes out exactly zero keeps
        /// its previous sign.
        /// </summary>
        private void FishPatrol()
        {
            horVal = 0;
            verVal = 0;
            if (!fish.isMove)
            {
                return;
            }
            if (lastChangeAngle == 0f)
            {
                lastChangeAngle = Time.time;
                do
                {
                    horVal = RandomHelper.Range(-1f, 1f);
                    verVal = RandomHelper.Range(-1f, 1f);
                } while (!(horVal != 0 || verVal != 0));
                if (verVal > 0)
                {
                    tagY = 1;
                }
                else if (verVal < 0)
                {
                    tagY = -1;
                }
                if (horVal > 0)
                {
                    tagX = 1;
                }
                else if (horVal < 0)
                {
                    tagX = -1;
                }
                if (fish != null)
                {
                    float angle1 = GetAIAngle(horVal, verVal);
                    fish.Rotate(angle1);
                }
            }
            if (Time.time > changeAngle + lastChangeAngle)
            {
                do
                {
                    horVal = RandomHelper.Range(-1f, 1f);
                    verVal = RandomHelper.Range(-1f, 1f);
                } while (!(horVal != 0 || verVal != 0));
                if (verVal > 0)
                {
                    tagY = 1;
                }
                else if (verVal < 0)
                {
                    tagY = -1;
                }
                if (horVal > 0)
                {
                    tagX = 1;
                }
                else if (horVal < 0)
                {
                    tagX = -1;
                }
                if (fish != null)
                {
                    float angle1 = GetAIAngle(horVal, verVal);
                    fish.Rotate(angle1);
                }
                lastChangeAngle = Time.time;
            }
            if (fish != null)
            {
                // Runs every frame, not only when the heading changes, so the fish keeps moving
                // along the last chosen signs.
                fish.Move(tagX, tagY);
            }
        }
        /// <summary>
        /// Standard angle of (x, y) in degrees, from -180 to 180; for example, (0, 1) gives 90.
        /// </summary>
        public float GetAngle(float x, float y)
        {
            float radians = Mathf.Atan2(y, x);
            return radians * Mathf.Rad2Deg;
        }
        /// <summary>
        /// Swaps the Atan2 arguments, so the angle is measured from +y toward +x, then adds 90. For
        /// example, (1, 0) gives 90 + 90 = 180 and (0, 1) gives 90.
        /// </summary>
        public float GetAIAngle(float x, float y)
        {
            float radians = Mathf.Atan2(x, y);
            return radians * Mathf.Rad2Deg + 90f;
        }
        /// <summary>
        /// Steers straight at atkFish. The heading is the absolute angle of the vector from the
        /// target to this fish, so it lies between 0 and 180, and the fish is pulled toward the
        /// target at MoveSpeed per second. Nothing happens without a target or while the target's
        /// isMove is false. Example: a target directly to the right gives dx &lt; 0 and dy = 0, so
        /// the angle is 180.
        /// </summary>
        private void AttackFish()
        {
            if (atkFish == null || !atkFish.isMove)
            {
                return;
            }
            float dx = fish.EntityPos.x - atkFish.EntityPos.x;
            float dy = fish.EntityPos.y - atkFish.EntityPos.y;
            float angle = Mathf.Abs(GetAngle(dx, dy));

            // Near-vertical headings from 86 to 95 degrees are replaced by 270 before rotating.
            if (angle >= 86f && angle <= 95f)
            {
                angle = 270f;
            }
            Debuger.Log("angle AI: " + angle);
            fish.Rotate(angle);
            fish.EntityPos -= (fish.EntityPos - atkFish.EntityPos).normalized * fish.MoveSpeed * Time.deltaTime;
        }

        /// <summary>
        /// A Fish target leads to Attack when the roll from 1 to 100 exceeds 50, and to Patrol
        /// otherwise. In the Patrol case the target is still kept, so the chase timer in Update
        /// keeps running. A non-Fish entity casts to null and counts as no target.
        /// </summary>
        private void SearchFish()
        {
            atkFish = GetAtkEntity() as Fish;
            if (atkFish != null)
            {
                if (RandomHelper.Range(1, 100) > 50)
                {
                    // Zero makes Update restart the chase timer on the next frame.
                    lastAtkTime = 0f;
                    statAI = AIStat.Attack;
                }
                else
                {
                    statAI = AIStat.Patrol;
                }
            }
            else
            {
                statAI = AIStat.Patrol;
            }
        }
        void Update()
        {
            if (atkFish != null)
            {
                if (lastAtkTime == 0f)
                {
                    lastAtkTime = Time.time;
                }
                // After ChaseTime seconds with a target, the target is dropped and the fish
                // patrols until the next search.
                if (Time.time > lastAtkTime + fish.config.ChaseTime)
                {
                    atkFish = null;
                    statAI = AIStat.Patrol;
                    lastAtkTime = Time.time;
                }
            }
            // lastSearchTime lives on the Fish, and zero forces a search on the first frame.
            // Because statAI starts as None, nothing moves until that first search sets a state.
            if (fish.lastSearchTime == 0f)
            {
                atkFish = null;
                fish.lastSearchTime = Time.time;
                SearchFish();
            }
            else
            {
                if (Time.time > (fish.lastSearchTime + fish.config.SearchTime))
                {
                    atkFish = null;
                    fish.lastSearchTime = Time.time;
                    SearchFish();
                }
            }
            switch (statAI)
            {
                case AIStat.Patrol:
                    FishPatrol();
                    break;
                case AIStat.Attack:
                    AttackFish();
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}
