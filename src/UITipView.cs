/*
 * Spawns a gold tip under this object and places it at the UI camera point matching the world
 * position's screen position. It sets the text to a plus sign and the amount; when the tip's
 * callback fires, it runs onReach and then destroys the tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币提示：在击杀位置显示获得的金币，飞到分数处后回调。
/// </summary>
public class UITipView : MonoBehaviour
{
    public static UITipView Instance;

    public UIGoldTipView goldPrefab;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 在世界坐标 worldPos 对应的屏幕位置显示 "+gold"，到达分数处时调用 onReach。
    /// </summary>
    public void ShowGetGold(Vector3 worldPos, int gold, Action onReach)
    {
        UIGoldTipView tip = Instantiate(goldPrefab, transform);
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        screenPos.z = 0;
        tip.transform.position = UGUICamera.Instance.Camera.ScreenToWorldPoint(screenPos);
        tip.GetComponent<Text>().text = "+" + gold;
        tip.Init(go => {
            if (onReach != null)
            {
                onReach();
            }
            Destroy(go);
        });
    }
}
