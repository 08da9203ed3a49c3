/*
 * Snaps a horizontally scrolling grid to whole pages when a drag ends, using a page width taken in
 * Awake from the content's GridLayoutGroup (cell width plus spacing).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageScrollRect : ScrollRect
{
    private float pageWidth;
    private int prevPageIndex;

    protected override void Awake()
    {
        base.Awake();

        // ページ幅算出
        GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
        pageWidth = layout.cellSize.x + layout.spacing.x;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        StopMovement();

        // ページインデックス計算
        int index = Mathf.RoundToInt(content.anchoredPosition.x / pageWidth);

        // 前回と同じページなら、ドラッグ量からページ移動する
        if (index == prevPageIndex)
        {
            // Example: width 100 and x at 30 round to page 0, the same as before, so a delta.x of
            // 8 steps to page 1 and x becomes 100.
            if (Mathf.Abs(eventData.delta.x) >= 5.0f)
            {
                index += (int)Mathf.Sign(eventData.delta.x);
            }
        }

        // スクロール
        float x = index * pageWidth;
        content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
        prevPageIndex = index;
    }
}
