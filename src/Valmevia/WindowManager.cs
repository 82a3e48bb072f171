/*
 * Creates, tracks and closes UI windows under one persistent UIRoot. Initialize must run before
 * any window is opened, since CreateWindow returns null without a root. OpenWindow reuses a
 * tracked window with the same ID or instantiates its prefab by the ID's name, then brings it to
 * the front and opens it. CloseWindow either hides a window for reuse or deletes it and forgets
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Valmevia
{
/// <summary>
/// 窗口管理器
/// </summary>
public class WindowManager : MonoSingleton<WindowManager> {

    #region 字段
    private const string kUIMount = "UIRoot";
    private const string kWindowPath = "UI/Window/";

   
    /// <summary>
    /// UIRoot is placed at x = -20000, far from the world origin.
    /// </summary>
    private readonly Vector3 uiVector3 = new Vector3(-20000, 0, 0);
    private GameObject uiRoot = null;
    private Canvas canvas = null;
    private Camera uiCamera;
    

    private readonly List<Window> windList = new List<Window>();

    #endregion

    #region 属性
    public GameObject UIRoot
    {
        get
        {
            return uiRoot;
        }
    }

    public Canvas RootCanvas
    {
        get { return canvas ?? (canvas = uiRoot.GetComponent<Canvas>()); }
    }

    public Camera UICamera
    {
        get { return uiCamera??(uiCamera = uiRoot.GetComponentInChildren<Camera>()); }
    }
    #endregion

    #region 生命周期方法

    public override void Initialize()
    {
        if (uiRoot == null)
        {
            // The root is created only once and survives scene loads, so windows parented to it
            // survive too unless closed with delete.
            uiRoot = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(kUIMount, kWindowPath));
            uiRoot.name = "UIRoot";
            uiRoot.transform.position = uiVector3;
            GameObject.DontDestroyOnLoad(uiRoot);
        }     
    }

    public override void Release()
    {
       
        // Every tracked window is destroyed before the root is, and then the list is cleared.
        for (int i = 0; i < windList.Count;i++)
        {
            windList[i].Close(true);
        }
        if (uiRoot != null)
        {
            GameObject.DestroyImmediate(uiRoot);
        }
        windList.Clear();
        base.Release();
    }

    #endregion

    #region 方法

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="windowID">窗口Id</param>
    /// <param name="args">参数</param>
    public Window OpenWindow(WindowID windowID, params object[] args)
    {
        Window wind = GetWindow(windowID);
        if (wind == null)
        {
            wind=CreateWindow(windowID);
        }
        if(wind!=null)
        {
            // As the last sibling, the window draws above its siblings under the root.
            wind.transform.SetAsLastSibling();
            wind.Open(args);
        }
        return wind;
    }

    /// <summary>
    /// 创建窗口
    /// </summary>
    /// <param name="windowID"></param>
    /// <returns></returns>
    private Window CreateWindow(WindowID windowID)
    {
        // The prefab is loaded from UI/Window/ by the ID's name, and its Window component gets the
        // ID so GetWindow can find it.
        GameObject wind =GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(windowID.ToString(), kWindowPath));       
        if (uiRoot != null)
        {
            wind.transform.SetParent(uiRoot.transform, false);
            wind.name = windowID.ToString();
            Window window = wind.GetComponent<Window>();
            window.WindowId = windowID;
            windList.Add(window);
            return window;
        }
        return null;
    }

    /// <summary>
    /// 获取窗口
    /// </summary>
    /// <param name="windowId">窗口Id</param>
    /// <returns></returns>
    public Window GetWindow(WindowID windowId)
    {
        // Returns the first tracked window with that ID, or null.
        return windList.Find(w=>w.WindowId==windowId);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="windowID">窗口Id</param>
    /// <param name="delete">是否删除</param>
    public void CloseWindow(WindowID windowID,bool delete=false)
    {
        Window wind = GetWindow(windowID);
        if(wind!=null)
        {
            // Only a deleting close removes the window from the list; a plain close keeps it, so
            // OpenWindow reuses it.
            if(delete)
            {
                windList.Remove(wind);
            }
            wind.Close(delete);
        }
    }

    /// <summary>
    /// 关闭所有窗口
    /// </summary>
    public void CloseAllWindow()
    {
        // Every tracked window is destroyed, not just hidden, and the list is emptied.
        for (int i = 0; i < windList.Count;i++)
        {
            var wind = windList[i];
            if(wind!=null)
            {
                wind.Close(true);
            }
        }
        windList.Clear();
    }

    #endregion
}
}
