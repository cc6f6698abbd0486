/*
 * Turns the gyroscope on once and copies its attitude into this object's rotation every frame.
 */
using UnityEngine;

/// <summary>
/// 陀螺仪控制摄像机朝向。
/// </summary>
public class JJGyroController : MonoBehaviour
{
    private void Start()
    {
        Input.gyro.enabled = true;
    }

    private void Update()
    {
        transform.rotation = Input.gyro.attitude;
    }
}
