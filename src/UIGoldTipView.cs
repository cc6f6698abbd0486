/*
 * Moves a gold icon to the anchor origin of its RectTransform and reports arrival. Init stores the
 * callback and starts the coroutine. The coroutine waits one second, slides the icon in equal
 * steps each frame, then passes its GameObject to onReach.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGoldTipView : MonoBehaviour
{
    private const float goldMoveSpeed = 15;

    private RectTransform rectTrans;

    private Action<GameObject> onReach;

    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
    }

    public void Init(Action<GameObject> onReach)
    {
        this.onReach = onReach;
        StartCoroutine(GoldMoveToScore());
    }

    private IEnumerator GoldMoveToScore()
    {
        yield return new WaitForSeconds(1f);

        float progress = 0;
        float distance = Vector2.Distance(rectTrans.anchoredPosition, Vector2.zero);
        // The step count is distance over goldMoveSpeed, so 300 units gives 20 steps of 0.05
        // progress each, and the speed is per frame, not per second.
        float movecount = distance / goldMoveSpeed;
        float progressOffset = 1 / movecount;

        var startPos = rectTrans.anchoredPosition;
        while (progress <= 1f)
        {
            rectTrans.anchoredPosition = Vector2.Lerp(startPos, Vector2.zero, progress);

            yield return null;
            progress += progressOffset;
        }
        
        if (onReach != null)
        {
            onReach(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        rectTrans = null;
        onReach = null;
    }
}
