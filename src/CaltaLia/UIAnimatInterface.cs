using DG.Tweening;

namespace CaltaLia
{
    /// <summary>
    /// Implementations run an opening or closing animation and invoke the callback once it
    /// completes.
    /// </summary>
    public interface UIAnimatInterface
    {
        /// <summary>
        /// 播放动画效果
        /// </summary>
        /// <param name="endCallback">动画完成后执行方法</param>
        void Play(TweenCallback endCallback);

        /// <summary>
        /// 关闭动画效果
        /// </summary>
        /// <param name="endCallback">动画完成后执行方法</param>
        void Close(TweenCallback endCallback);
    }
}
