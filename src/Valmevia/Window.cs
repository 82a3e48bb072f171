/*
 * Base for UI windows. Awake runs OnResLoad then OnAwake, Open and Close toggle the object and the
 * Active flag, and Update forwards to OnUpdate.
 */
using UnityEngine;

namespace Valmevia
{
/// <summary>
/// 窗口类
/// </summary>
public abstract class Window : MonoBehaviour {

    #region 字段
    private WindowID windowId;
   
    #endregion

    #region 属性
    /// <summary>
    /// 窗口是否激活
    /// </summary>
    public bool Active { get; private set; }
   
    public WindowID WindowId
    {
        get
        {
            return windowId;
        }

        set
        {
            windowId = value;
        }
    }
    #endregion
   
    #region 生命周期方法
    private void Awake()
    {
        OnResLoad();
        OnAwake();
    }
    /// <summary>
    /// 资源加载
    /// </summary>
    protected virtual void OnResLoad()
    {
       
    }
    protected virtual void OnAwake()
    {
     
    }
  
    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="args">参数</param>
    public virtual void Open(params object[] args)
    {
        gameObject.SetActive(true);
        Active = true;
    }
   
   
    /// <summary>
    /// 关闭窗口
    /// </summary>
    protected virtual void Close()
    {
        gameObject.SetActive(false);
        Active = false;
    }

    /// <summary>
    /// With delete true the window is hidden and then destroyed immediately; otherwise it is only
    /// hidden and can be opened again.
    /// </summary>
    public virtual void Close(bool delete)
    {
        Close();
        if (delete)
        {
            GameObject.DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Unity calls Update only while the object is active, so OnUpdate runs only while the window
    /// is shown.
    /// </summary>
    private void Update()
    {
        OnUpdate();
    }

    public virtual void OnUpdate()
    {

    }
    #endregion
}
}
