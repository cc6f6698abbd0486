/*
 * Shows a text that grows and fades. Init sets the string and tweens the font size from its
 * current value to toFontSize over duration along UIAnimationCurve. After a one-second delay it
 * fades the CanvasGroup to zero over one second, then passes its GameObject to onComplete.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 通用逐渐放大再消失的文本界面。
/// </summary>
public class UITextTipView : MonoBehaviour
{
    public float duration;
    private Text txtTip;
    /// <summary>
    /// 渐变曲线 默认是线性的.
    /// </summary>
    public AnimationCurve UIAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    private CanvasGroup canvasGroup;
    public int toFontSize;

    private void Awake()
    {
        txtTip = GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 播放动画。
    /// </summary>
    public void Init(string str, Action<GameObject> onComplete)
    {
        int start = txtTip.fontSize;
        txtTip.text = str;
        DOTween.To(x => {
            // The font size is cast to int, so it grows in whole-point steps.
            txtTip.fontSize = (int)x;
        }, start, toFontSize, duration).SetEase(UIAnimationCurve);

        DOTween.To(x => {
            canvasGroup.alpha = x;
        }, canvasGroup.alpha, 0f, 1f).SetDelay(1f).OnComplete(() => {
            if (onComplete != null)
            {
                onComplete(this.gameObject);
            }
        });
    }
}
