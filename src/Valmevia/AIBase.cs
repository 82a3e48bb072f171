using DG.Tweening;
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// AI基类
    /// 使用Think Every Frame的原理
    /// 在每次Update时更新自己的状态，但不会去执行Action
    /// 实际执行的是不依赖于Update的其他逻辑
    /// </summary>
    public class AIBase
    {
        /// <summary>
        /// 每次思考的间隔时间
        /// </summary>
        protected float thinkingTime = 0.3f;

        /// <summary>
        /// 上一次思考的时间
        /// </summary>
        protected float lastThinkingTime = 0f;

        /// <summary>
        /// 简易while1实现
        /// </summary>
        public virtual void OnUpdate()
        {
            // Time.time of zero also marks "not yet started", so a first update at exactly time 0
            // stamps 0 again, and the next update stamps again too.
            if (lastThinkingTime == 0f)
            {
                //最先开始时间
                lastThinkingTime = Time.time;
            }
        }
    }
}
