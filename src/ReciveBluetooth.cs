/*
 * Keeps the last awakened instance in Instance and sends a vibrate command to the Bluetooth gun on
 * Hit.
 */
using UnityEngine;

/// <summary>
/// 蓝牙枪通信。
/// </summary>
public class ReciveBluetooth : MonoBehaviour
{
    public static ReciveBluetooth Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 玩家受击时让蓝牙枪震动。
    /// </summary>
    public void Hit()
    {
        BluetoothGun.Send("vibrate");
    }
}
