/*
 * Spawns a tip under this object with the given text; when the tip's callback fires, the object it
 * passes is destroyed.
 */
using UnityEngine;

/// <summary>
/// 文字提示：生成一个放大后消失的文本。
/// </summary>
public class MS_TipView : MonoBehaviour
{
    public static MS_TipView Instance;

    public UITextTipView tipPrefab;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 显示提示文字，播放完后销毁。
    /// </summary>
    public void Show(string text)
    {
        UITextTipView tip = Instantiate(tipPrefab, transform);
        tip.Init(text, go => Destroy(go));
    }
}
