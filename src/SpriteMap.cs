using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpriteMap : MonoBehaviour
{
    /// <summary>
    /// 存储图片列表
    /// </summary>
    [SerializeField]
    private List<Sprite> spriteList = new List<Sprite>();
    /// <summary>
    /// 当前存储数量
    /// </summary>
    /// <returns></returns>
    public int Count()
    {
        return spriteList.Count;
    }

    /// <summary>
    /// 获取sprite对象
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public Sprite GetSprite(string spriteName)
    {
        // Returns the first sprite whose name matches, or null when none does, so callers must
        // handle a missing name.
        return spriteList.Find(sprite => sprite.name == spriteName);
    }

    /// <summary>
    /// 添加sprite（注：若sprite名称相同，会出现异常，请通过键值对保存）
    /// </summary>
    /// <param name="sprite"></param>
    public void AddSprite(Sprite sprite)
    {
        // The duplicate check compares sprite references, not names, so a different sprite with
        // the same name is added with no log.
        if(spriteList.Contains(sprite))
            Debug.Log("图片名称不能相同"+sprite.name);
        else
            spriteList.Add(sprite);
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void Release()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 清空sprite列表
    /// </summary>
    public void ClearSprite()
    {
        spriteList.Clear();
    }
}
