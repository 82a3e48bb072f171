/*
 * Recycles a fixed set of child items inside a ScrollRect so they can show a longer list of
 * dataTotal entries, and snaps horizontal drags to one cell per page. The component sits on the
 * scroll content, whose parent holds the ScrollRect. Start lays the children out in one row or
 * column and hooks OnScrollValue to the scroll's value change. On each change, an item that drifts
 * more than half the children's span from the viewport center jumps by the full span to the other
 * end and gets a new data index through initItemData. Drag events are handled here and forwarded
 * to the ScrollRect by hand.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Valmevia
{
    public class ScrollLoop : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
    {
        public enum ArrangeType
        {
            Horizontal = 0,
            Vertical = 1,
        }

        /// <summary>
        /// Called for each placed or moved item, with the child's slot in mChildren and the data
        /// index it now shows.
        /// </summary>
        public delegate void InitItemData(GameObject item, int index, int realIndex);

        /// <summary>
        /// 宽度
        /// </summary>
        public int cellX = 100;

        /// <summary>
        /// 高度
        /// </summary>
        public int cellY = 100;

        /// <summary>
        /// 排列类型
        /// </summary>
        public ArrangeType arrangeType = ArrangeType.Horizontal;

        public InitItemData initItemData;

        private Transform curTrans;
        private RectTransform curRTrans;
        private ScrollRect curScroll;
        private List<Transform> mChildren = new List<Transform>();
        /// <summary>
        /// Half the total length of all children along the scroll axis; see ResetChildrenPos.
        /// </summary>
        private float extents = 0;
        private Vector2 curSize = Vector2.zero;
        /// <summary>
        /// Viewport corners in world space, in the order top-left, top-right, bottom-left,
        /// bottom-right; OnScrollValue maps them back into content space.
        /// </summary>
        private Vector3[] conners = new Vector3[4];
        /// <summary>
        /// Copied from the ScrollRect's horizontal flag in InitValue. It, not arrangeType, chooses
        /// which axis OnScrollValue and the drag paging use.
        /// </summary>
        private bool mHorizontal;
        /// <summary>
        /// Content local position captured at setup. ResetPos restores it, and horizontal paging
        /// only snaps when the content is left of it.
        /// </summary>
        private Vector2 startPos;

        /// <summary>
        /// 拖動時記錄一次拖動量(判斷拖動方向和速度用)
        /// </summary>
        private float dragDeltaX = 0;

        /// <summary>
        /// 数据总数
        /// </summary>
        public int dataTotal = 6;

        /// <summary>
        /// 当前数据个数
        /// </summary>
        private int curNum = 0;

        /// <summary>
        /// 手指开始拖动的位置
        /// </summary>
        private Vector3 startDragPos;

        void Start()
        {
            curNum = 0;
            InitChildrenList();
        }

        public void SetDataTotal(int datatotal)
        {
            // Only stores the count; call RePosition to lay the items out again from the first
            // entry.
            dataTotal = datatotal;
        }

        /// <summary>
        /// 初始化基礎數據
        /// </summary>
        void InitValue()
        {
            curTrans = transform;

            curRTrans = transform.GetComponent<RectTransform>();
            curScroll = transform.parent.GetComponent<ScrollRect>();
            mHorizontal = curScroll.horizontal;

            curSize = curScroll.GetComponent<RectTransform>().rect.size;
            // The corners assume the ScrollRect's pivot is at its center, since they sit at plus
            // and minus half its size around the parent's local origin.
            conners[0] = new Vector3(-curSize.x / 2, curSize.y / 2, 0);
            conners[1] = new Vector3(curSize.x / 2, curSize.y / 2, 0);
            conners[2] = new Vector3(-curSize.x / 2, -curSize.y / 2, 0);
            conners[3] = new Vector3(curSize.x / 2, -curSize.y / 2, 0);
            for (int i = 0; i < 4; i++)
            {
                Vector3 worldPos = transform.parent.TransformPoint(conners[i]);
                // Only x and y are taken from the world point; z stays 0.
                conners[i].x = worldPos.x;
                conners[i].y = worldPos.y;
            }

            // A top-left pivot makes child positions start at the content's top-left corner, which
            // the layout and getRealIndex rely on.
            curRTrans.pivot = new Vector2(0, 1);

            try
            {
                // The method group matches the one added below, so each RePosition keeps a single
                // listener.
                curScroll.onValueChanged.RemoveListener(OnScrollValue);
            }
            catch (Exception e)
            {
                Debuger.Log(e.ToString());
            }

            curScroll.onValueChanged.AddListener(OnScrollValue);

            startPos = curTrans.localPosition;
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        void InitChildrenList()
        {
            InitValue();
            mChildren.Clear();
            int childCount = curTrans.childCount;
            for (int i = 0; i < childCount; i++)
                mChildren.Add(curTrans.GetChild(i));
            ResetChildrenPos();
        }

        /// <summary>
        /// 重置item的位置
        /// </summary>
        private void ResetChildrenPos()
        {
            int rowNumber = 1;
            int colNumber = 1;
            // Cell centers, relative to the top-left pivot: the first item sits half a cell right
            // and half a cell down.
            Vector2 startPos = new Vector2(cellX / 2f, -cellY / 2f);
            int count = mChildren.Count;

            ///如果是垂直方向
            if (arrangeType == ArrangeType.Vertical)
            {
                rowNumber = count;
                extents = rowNumber * cellY * 0.5f;
            }
            else if (arrangeType == ArrangeType.Horizontal)
            {
                colNumber = count;
                // Example: five children with cellX 100 give extents 250, so an item is recycled
                // once it is more than 250 from the viewport center, and it then jumps 500.
                extents = colNumber * cellX * 0.5f;
            }
            for (int i = 0; i < count; i++)
            {
                Transform item = mChildren[i];
                int row = 0;
                int col = 0;
                if (arrangeType == ArrangeType.Horizontal)
                {
                    row = 0;
                    col = i / rowNumber;
                }
                else if (arrangeType == ArrangeType.Vertical)
                {
                    row = i / colNumber;
                    col = 0;
                }

                item.localPosition = new Vector2(startPos.x + (col) * cellX, startPos.y - row * cellY);
                item.gameObject.SetActive(true);
                UpdateRectSize(item.localPosition);
                UpdateItem(item, i, i);
            }
        }

        /// <summary>
        /// 从第一个開始重新排列
        /// </summary>
        public void RePosition()
        {
            curNum = 0;
            ResetPos();
            InitChildrenList();
        }

        public void ResetPos()
        {
            if (curTrans != null) curTrans.localPosition = startPos;
        }

        private void UpdateRectSize(Vector2 pos)
        {
            if (arrangeType == ArrangeType.Horizontal)
            {
                // Example: the item centered at x 450 sets the content width to 550 and its height
                // to one cell.
                curRTrans.sizeDelta = new Vector2(pos.x + cellX, cellY);
            }
            else
            {
                curRTrans.sizeDelta = new Vector2(cellX, (-pos.y + cellY));
            }
        }

        /// <summary>
        /// 根据位置得到真实i的index值
        /// </summary>
        private int getRealIndex(Vector2 pos)
        {
            // Maps a cell center back to its data index. With cells of 100, x 650 and y -50 give
            // row 0 and col 6, so index 6. Only one of row and col is nonzero in a single-row or
            // single-column layout.
            int row = Mathf.CeilToInt(-pos.y / cellY) - 1;
            int col = Mathf.CeilToInt(pos.x / cellX) - 1;
            int realIndex = 0;
            if (arrangeType == ArrangeType.Vertical)
                realIndex = row + col;
            else
                realIndex = row + col;
            return realIndex;
        }

        void OnScrollValue(Vector2 value)
        {
            Vector3[] conners = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                conners[i] = curTrans.InverseTransformPoint(this.conners[i]);
            }

            // Midpoint of the top-left and bottom-right corners, that is, the viewport center in
            // content space.
            Vector2 center = (conners[3] + conners[0]) / 2;
            if (mHorizontal)
            {
                float min = conners[0].x - cellX;
                float max = conners[3].x + cellX;

                for (int i = 0, imax = mChildren.Count; i < imax; i++)
                {
                    Transform item = mChildren[i];
                    float distance = item.localPosition.x - center.x;
                    int realIndex = 0;
                    //向下滑动到一定位置
                    if (distance < -extents && getRealIndex(item.localPosition + new Vector3(extents * 2, 0, 0)) < dataTotal)
                    {
                        Vector2 pos = item.localPosition;
                        pos.x += extents * 2;
                        realIndex = getRealIndex(pos);
                        // The content grows only when an item moves to a higher index, so the
                        // scroll range extends as new entries come into reach.
                        UpdateRectSize(pos);
                        item.localPosition = pos;
                        UpdateItem(item, i, realIndex);
                    }

                    //向上滚动到一定位置
                    if (distance > extents && getRealIndex(item.localPosition - new Vector3(extents * 2, 0, 0)) >= 0)
                    {
                        Vector2 pos = item.localPosition;
                        pos.x -= extents * 2;
                        realIndex = getRealIndex(pos);
                        item.localPosition = pos;
                        UpdateItem(item, i, realIndex);
                    }

                    Vector2 itemPos = item.localPosition;
                    item.gameObject.SetActive(itemPos.x > min && itemPos.x < max ? true : false);
                }
            }
            else
            {
                float min = conners[3].y - cellY;
                float max = conners[0].y + cellY;

                for (int i = 0, imax = mChildren.Count; i < imax; i++)
                {
                    Transform item = mChildren[i];
                    float distance = item.localPosition.y - center.y;
                    //向下滑动到一定位置
                    if (distance < -extents && getRealIndex(item.localPosition + new Vector3(0, extents * 2, 0)) >= 0)
                    {
                        Vector2 pos = item.localPosition;
                        pos.y += extents * 2;
                        int realIndex = getRealIndex(pos);
                        item.localPosition = pos;
                        UpdateItem(item, i, realIndex);
                    }

                    //向上滚动到一定位置
                    if (distance > extents && getRealIndex(item.localPosition - new Vector3(0, extents * 2, 0)) < dataTotal)
                    {
                        Vector2 pos = item.localPosition;
                        pos.y -= extents * 2;
                        int row = Mathf.CeilToInt(-pos.y / cellY) - 1;
                        int col = Mathf.CeilToInt(pos.x / cellX) - 1;
                        int realIndex = 0;
                        if (arrangeType == ArrangeType.Horizontal)
                            realIndex = row + col;
                        else
                            realIndex = row + col;
                        UpdateRectSize(pos);
                        item.localPosition = pos;
                        UpdateItem(item, i, realIndex);
                    }

                    Vector2 itemPos = item.localPosition;
                    item.gameObject.SetActive(itemPos.y > min && itemPos.y < max ? true : false);
                }
            }
        }

        private void UpdateItem(Transform item, int index, int realIndex)
        {
            Debug.Log("index " + index + "  realIndex " + realIndex);
            if (initItemData != null)
            {
                initItemData(item.gameObject, index, realIndex);
            }
        }

        #region iDrag event

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Because this object handles drag events itself, the ScrollRect parent gets them only
            // through these forwarded calls.
            curScroll.OnBeginDrag(eventData);
            if (mHorizontal)
            {
                dragDeltaX = eventData.delta.x;
                startDragPos = curTrans.localPosition;
                // Integer division truncates toward zero: a content x of -230 with cellX 100 gives
                // page -2, so the snap anchor is startPos.x - 200.
                int startPage = (int)startDragPos.x / cellX;
                startDragPos = new Vector3(startPos.x + startPage * cellX, startDragPos.y, 0);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            curScroll.OnDrag(eventData);
            if (mHorizontal)
            {
                // dragDeltaX keeps the largest delta seen in the sign of the first delta; a first
                // delta of 0 is never replaced.
                if (dragDeltaX > 0 && eventData.delta.x > dragDeltaX) //如果正在向左拖
                {
                    dragDeltaX = eventData.delta.x;
                }
                else if (dragDeltaX < 0 && eventData.delta.x < dragDeltaX) //如果正在向右拖
                {
                    dragDeltaX = eventData.delta.x;
                }
            }
        }

        /// <summary>
        /// 结束拖拽
        /// </summary>
        /// <param name="data"></param>
        public void OnEndDrag(PointerEventData data)
        {
            if (mHorizontal)
            {
                // Paging applies only once the content is left of its start; otherwise the
                // ScrollRect finishes the drag itself.
                if (curTrans.localPosition.x < startPos.x)
                {
                    Vector3 targetPos = Vector3.zero;
                    // A peak delta of 5 or less counts as no swipe and snaps back to the anchor
                    // set in OnBeginDrag.
                    if (Math.Abs(dragDeltaX) > 5f)
                    {
                        if (dragDeltaX > 0) //如果正在向右拖
                        {
                            if (curNum > 0)
                            {
                                curNum--;
                                targetPos = startDragPos + new Vector3(cellX, 0, 0);
                            }
                            else
                            {
                                targetPos = startDragPos;
                            }
                        }
                        else //如果正在向左拖
                        {
                            // Example: with dataTotal 6, the page can advance only while curNum is
                            // 4 or less, so it stops at page index 5.
                            if (dataTotal > curNum + 1)
                            {
                                curNum++;
                                targetPos = startDragPos + new Vector3(-cellX, 0, 0);
                            }
                            else
                            {
                                targetPos = startDragPos;
                            }
                        }
                    }
                    else
                    {
                        targetPos = startDragPos;
                    }

                    // Tweens for 0.5 seconds and returns without forwarding OnEndDrag, so the
                    // ScrollRect does not finish this drag.
                    DOTween.To(() => curTrans.localPosition, x => curTrans.localPosition = x, targetPos, 0.5f);
                    return;
                }
            }
            curScroll.OnEndDrag(data);
        }
        #endregion
    }
}
