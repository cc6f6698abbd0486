/*
 * Shows the guide panel, hides it after duration seconds through a coroutine, then runs the
 * optional callback. Instance holds the last awakened copy.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导：显示引导界面，一段时间后关闭并回调。
/// </summary>
public class MS_GuideCtrl : MonoBehaviour
{
    public static MS_GuideCtrl Instance;

    public GameObject guidePanel;
    public float duration = 3f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 开始引导，结束后调用 onComplete。
    /// </summary>
    public void StartGuide(Action onComplete)
    {
        guidePanel.SetActive(true);
        StartCoroutine(CloseGuide(onComplete));
    }

    private IEnumerator CloseGuide(Action onComplete)
    {
        // The coroutine runs on this component, so deactivating its object stops it and onComplete
        // is not called.
        yield return new WaitForSeconds(duration);
        guidePanel.SetActive(false);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
