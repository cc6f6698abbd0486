/*
 * Shows a ripple by taking one of a fixed pool of RawImageAnimation instances, moving it to a
 * random offset from -200 to 199 on each axis and replaying it.
 */
using System;
using UnityEngine;

/// <summary>
/// 探空涟漪界面。
/// </summary>
public class TK_WavesView : MonoBehaviour
{
    [SerializeField]
    private RawImageAnimation[] rawImageAnimations;
    /// <summary>
    /// 显示动画。
    /// </summary>
    public void Show()
    {
        var rawImageAnimation = GetUsableRawImageAnimation();
        rawImageAnimation.rectrans.anchoredPosition = new Vector2(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-200, 200));
        rawImageAnimation.Play();
    }

    /// <summary>
    /// 获取可用的图片动画。
    /// </summary>
    private RawImageAnimation GetUsableRawImageAnimation()
    {
        // Returns the first idle animation; when every one is playing it reuses the one with the
        // highest CurrTextureIndex, starting the comparison from element 0.
        var returnValue = rawImageAnimations[0];
        for (int i = 0; i < rawImageAnimations.Length; i++)
        {
            if (!rawImageAnimations[i].Playing)
            {
                return rawImageAnimations[i];
            }
            else
            {
                if (rawImageAnimations[i].CurrTextureIndex > returnValue.CurrTextureIndex)
                {
                    returnValue = rawImageAnimations[i];
                }
            }
        }
        return returnValue;
    }
}
