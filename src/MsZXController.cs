/*
 * Stores the last awakened instance statically, so callers can fire the gun's Shoot animation and
 * choose which gun model is visible.
 */
using UnityEngine;

/// <summary>
/// 枪械模型：开火动画和换枪显示。
/// </summary>
public class MsZXController : MonoBehaviour
{
    public static MsZXController zxController;

    public Animator anim;
    public GameObject[] gunModels;

    private void Awake()
    {
        zxController = this;
    }

    /// <summary>
    /// 播放开火动画。
    /// </summary>
    public void PlayAnim()
    {
        anim.SetTrigger("Shoot");
    }

    /// <summary>
    /// 只显示第 index 把枪。
    /// </summary>
    public void ChangeGun(int index)
    {
        for (int i = 0; i < gunModels.Length; i++)
        {
            // An index outside the array, such as -1, hides every model.
            gunModels[i].SetActive(i == index);
        }
    }
}
