/*
 * Plays sound effects by index into audioList through the AudioSource on the same object. Awake
 * publishes the instance through the static field so other scripts can reach it.
 */
using UnityEngine;

/// <summary>
/// 音效管理：按序号播放音效列表中的音效。
/// </summary>
public class AudioPlayController : MonoBehaviour
{
    public static AudioPlayController audioManager;

    public AudioClip[] audioList;
    private AudioSource _audio;

    private void Awake()
    {
        audioManager = this;
        _audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 播放第 index 个音效。
    /// </summary>
    public void PlayAudio(int index)
    {
        _audio.PlayOneShot(audioList[index]);
    }
}
