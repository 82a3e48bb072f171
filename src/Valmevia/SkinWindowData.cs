/*
 * Plain data holders. SelectItem keeps RectTransforms in order and maps each one's object name to
 * a click action. EffectItem groups a title text with lock, select, buy and background images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Valmevia
{
    public class SelectItem
    {
        public ItemType itemType;
        public Dictionary<string, Action> btnOnclick = new Dictionary<string, Action>();

        public List<RectTransform> transList = new List<RectTransform>();

        public void AddSelect(RectTransform item, Action action)
        {
            // The list gets the item before the dictionary. If the name is already a key, Add
            // throws after the list has grown.
            transList.Add(item);
            btnOnclick.Add(item.name, action);
        }
    }

    public class EffectItem
    {
        public Text title;
        public Image lockImg;
        public Image selectImg;
        public Image buyImg;
        public Image titleBg;
    }
}
