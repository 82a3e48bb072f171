/*
 * Supplies sprites by atlas type and name. Each atlas prefab is loaded from UI/Res/ on first
 * request, and its SpriteMap is kept until unloaded or released.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
/// <summary>
/// 图集管理类
/// </summary>
public class SpriteManager : MonoSingleton<SpriteManager>
{
    readonly Dictionary<string,SpriteMap> sprites=new Dictionary<string, SpriteMap>();


    public override void Initialize()
    {

    }

    /// <summary>
    /// 加载图集
    /// </summary>
    /// <param name="type"></param>
    private void LoadSprites(string type)
    {
       var spriteRes= Singleton<ResourcesManager>.Instance.GetResource<GameObject>(type, "UI/Res/");
       if(spriteRes==null)
        {
            Debuger.Log("资源不存在:" + type.ToString());
            return;
        }
        GameObject go = GameObject.Instantiate(spriteRes);
        var spriteMap = go.GetComponent<SpriteMap>();
        go.transform.SetParent(transform);
        go.name = type;
        sprites.Add(type, spriteMap);
    }

    /// <summary>
    /// 卸载
    /// </summary>
    /// <param name="name"></param>
    public void UnLoad(string name)
    {
        // Releases the atlas and drops its key, so a later GetSprite loads it again; unknown names
        // are ignored.
        SpriteMap map;
        if(sprites.TryGetValue(name,out map))
        {
            map.Release();
            sprites.Remove(name);
        }
    }
 
    public Sprite GetSprite(string type,string name)
    {
        SpriteMap map=null;
        // A missing atlas is loaded on demand. The second lookup covers a failed load, which makes
        // this call return null and the next call try loading again.
        if(!sprites.TryGetValue(type,out map))
        {
            LoadSprites(type);
        }
        if (sprites.TryGetValue(type, out map))
        {
            return map.GetSprite(name);
        }
      return null;
    }
    private void Clear()
    {
        // Each map is released before the dictionary is cleared.
        foreach(var map in sprites.Values)
        {
            map.Release();
        }
        sprites.Clear();
    }

    public override void Release()
    {
         Clear();
         base.Release();
    }
}
}
