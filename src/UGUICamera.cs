/*
 * Exposes its GameObject's Camera and a static Instance, both set in Awake, which the scene
 * controller uses to hide and show the UI camera.
 */
using UnityEngine;

/// <summary>
/// UGUI相机。
/// </summary>
public class UGUICamera : MonoBehaviour 
{
    public static UGUICamera Instance;

    private void Awake()
    {
        Instance = this;
        this.Camera = GetComponent<Camera>();
    }

    public Camera Camera { get; private set; }
}
