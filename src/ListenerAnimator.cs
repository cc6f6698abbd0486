/*
 * Lets an animation event start the next wave through WaveBannerDone.
 */
using UnityEngine;

public class ListenerAnimator : MonoBehaviour
{
    /// <summary>
    /// 监听艾尼图动画结束之后开始生成怪物
    /// </summary>
    public void JustCreatMonster()
    {
        DefensiveTowerGameManager.Instance.WaveBannerDone = true;
    }

}
