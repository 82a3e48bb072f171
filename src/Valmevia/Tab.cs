/*
 * Pairs tab objects with page objects and switches which page is active. Init must run once first:
 * it binds each tab's click to the private SwitchTo, shows only the first page and sets the index
 * to zero. A selection sets CurTabIndex, raises OnSelect with the page and that index, then
 * activates the page. A click also calls Close on any WindowPage of the other pages, which the
 * public index overload does not.
 */
using System;
using UnityEngine;
using CaltaLia;

namespace Valmevia
{
    /// <summary>
    /// 标签页控制
    /// </summary>
    class Tab : MonoBehaviour
    {
        [System.Serializable]
        public struct TabPage
        {
            public GameObject tab;
            public GameObject page;
        }

        public TabPage[] tabAndPage;
        public Action<GameObject,int> OnSelect;
        public int CurTabIndex { get; private set; }
        /// <summary>
        /// Reads the array at CurTabIndex, so it throws when tabAndPage is empty.
        /// </summary>
        public GameObject CurTab { get { return tabAndPage[CurTabIndex].tab; } }
        public GameObject CurPage { get { return tabAndPage[CurTabIndex].page; } }

        bool inited = false;

        public void Init()
        {
            // Later calls return early, so the listeners and the first-tab selection are not
            // reapplied.
            if (inited) return;

            for (int i = 0; i < tabAndPage.Length; i++)
            {
                // Copied into a per-iteration local so each click lambda captures its own pair,
                // not the shared loop variable.
                var tabPage = tabAndPage[i];
                EventTriggerListener.Get(tabAndPage[i].tab).onClick = (go) =>
                {
                    SwitchTo(tabPage);
                };
                Select(tabAndPage[i], (i == 0));
            }
            CurTabIndex = 0;
            inited = true;
        }

        void SwitchTo(TabPage tabPage)
        {
            // TabPage is a struct, so Equals compares its tab and page fields; clicking the
            // current tab does nothing.
            if (tabPage.Equals(tabAndPage[CurTabIndex])) return;
            for (int i = 0; i < tabAndPage.Length; i++)
            {
                TabPage tmp = tabAndPage[i];
                WindowPage wp = tmp.page.GetComponent<WindowPage>();
                if (tabPage.Equals(tmp))
                {
                    // Set before Select so OnSelect reports the new index.
                    CurTabIndex = i;
                    Select(tmp, true);
                }
                else
                {
                    Select(tmp, false);
                    //关闭其他页面
                    if (wp != null) wp.Close();
                }
            }
        }

        public void SwitchTo(int index)
        {
            if (index < 0 || index >= tabAndPage.Length) return;
            var tabPage = tabAndPage[index];

            // Reselecting the current index only raises OnSelect again; no page is toggled.
            if (CurTabIndex == index)
            {//如果已经选中了
                if (OnSelect != null)
                    OnSelect(tabPage.page, CurTabIndex);
                return;
            }

            for (int i = 0; i < tabAndPage.Length; i++)
            {
                TabPage tmp = tabAndPage[i];
                if (tabPage.Equals(tmp))
                {
                    CurTabIndex = i;
                    Select(tmp, true);
                }
                else
                {
                    Select(tmp, false);
                }
            }
        }

        void Select(TabPage tabPage, bool selected)
        {
            if (selected)
            {
                //选中了
                if (OnSelect != null)
                    OnSelect(tabPage.page, CurTabIndex);
                tabPage.page.SetActive(true);
            }
            else
            {
                tabPage.page.SetActive(false);
            }
        }
    }
}
