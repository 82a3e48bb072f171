/*
 * Declares the event callback delegate, which takes any number of arguments and returns a bool,
 * along with the observer-info and dispatcher contracts.
 */
namespace Valmevia
{
    /*
     * event 事件触发
     * while 堵塞事件
     */
    public delegate bool EventCallback(params object[] userInfo);

    public interface IObserverInfo
    {
        string ToString();
        object GetObserver();
        object GetTarget();
        bool HasRemoved();
    }

    public interface IDispatcher
    {
        /// <summary>
        /// 解绑监听者所监听的所有任务
        /// </summary>
        void Clear();
    }
}
