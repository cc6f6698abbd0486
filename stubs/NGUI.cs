// Stand-in for the NGUI UI kit (global namespace): widgets keep the values the scripts set; a
// tween runs from `from` to `to` over its duration while enabled, then disables itself and calls
// onFinished, where the scene hooks its handler.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UISprite : UIWidget
{
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>An event camera; the last one woken is the current camera.</summary>
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;

    private void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public Action onFinished;
    private float factor;

    public void ResetToBeginning()
    {
        factor = 0f;
        Sample(0f);
    }

    protected abstract void Sample(float t);

    private void Update()
    {
        factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
        Sample(factor);
        if (factor >= 1f)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float t)
    {
        GetComponent<UIWidget>().alpha = from + (to - from) * t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = from + (to - from) * t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = from + (to - from) * t;
    }
}
