using UnityEngine;

/// <summary>
/// UGUI相机。
/// </summary>
public class UGUICamera : MonoBehaviour 
{
    public static UGUICamera Instacne;

    private void Awake()
    {
        Instacne = this;
        this.Camera = GetComponent<Camera>();
    }

    public Camera Camera { get; private set; }
}
