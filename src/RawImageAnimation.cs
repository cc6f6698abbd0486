/*
 * Plays a frame sequence on a RawImage. Play enables the image and restarts at frame 0. Update
 * shows one texture every 1/rate seconds until the last frame, then either wraps around or, when
 * isLoop is false, stops and hides the image. Stop hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RawImage动画。
/// </summary>
[RequireComponent(typeof(RawImage))]
public class RawImageAnimation : MonoBehaviour
{
    [SerializeField]
    private Texture[] textures;
    /// <summary>
    /// 速率（次/秒）
    /// </summary>
    [SerializeField]
    [Tooltip("速率（次/秒）")]
    private float rate = 30;
    [SerializeField]
    private bool isLoop = false;

    private RawImage rawImage;
    private int currTextureIndex;
    private bool playing;
    private float nextChangeTime;
    private float changeIntervalTime;
    private bool isAllowPlay;

    public RectTransform rectrans;

    /// <summary>
    /// 是否在播放动画。
    /// </summary>
    public bool Playing { get { return isAllowPlay; } }

    /// <summary>
    /// 动画播放到第几章底图了
    /// </summary>
    public int CurrTextureIndex { get { return currTextureIndex; } }

    private void Awake()
    {
        rawImage = GetComponent<RawImage>();
        rectrans = GetComponent<RectTransform>();
        // The interval is fixed in Awake, so later changes to rate have no effect; rate 30 gives
        // about 0.033 s per frame.
        changeIntervalTime = 1f / rate;
    }

    private void Update()
    {
        if (!isAllowPlay)
        {
            return;
        }

        if (Time.time > nextChangeTime)
        {
            rawImage.texture = textures[currTextureIndex];

            currTextureIndex++;
            // After the last frame the index wraps to 0 in both cases, so a finished non-looping
            // run leaves CurrTextureIndex at 0.
            if (currTextureIndex >= textures.Length)
            {
                if (!isLoop)
                {
                    isAllowPlay = false;
                    rawImage.enabled = false;
                }
                currTextureIndex = 0;
            }
            nextChangeTime = Time.time + changeIntervalTime;
        }
    }

    /// <summary>
    /// 播放。
    /// </summary>
    public void Play()
    {
        isAllowPlay = true;
        rawImage.enabled = true;
        currTextureIndex = 0;
    }

    /// <summary>
    /// 停止。
    /// </summary>
    public void Stop()
    {
        isAllowPlay = false;
        rawImage.enabled = false;
    }
}
