/*
 * Handles the upgrade and loading screen. With typeID 0 it shows the load UI and starts loading
 * scene 1 at once; with any other value it shows the upgrade UI first. UpLevelGun(0) waits 0.5 s,
 * plays clip 0, swaps to the second upgrade panel and stores gunID 1 in PlayerPrefs. Three seconds
 * later it starts the same load, and Update mirrors the load's progress onto the slider.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ARManager : MonoBehaviour
{
    private AudioSource _audio;
    public GameObject uplevel_ui;
    public GameObject uplevel_ui1;
    public AudioClip[] allAudio;
    private AsyncOperation async;
    private int percent;
    public GameObject loadUI;
    public UISlider us;
    public int typeID;

    void Start()
    {
        Application.targetFrameRate = 30;
        _audio = GetComponent<AudioSource>();
        if (typeID == 0)
        {
            loadUI.SetActive(true);
            StartCoroutine(loading());
        }
        else
        {
            uplevel_ui.SetActive(true);
        }
    }

    /// <summary>
    /// 升级枪械
    /// </summary>
    public void UpLevelGun(int _id)
    {
        if (_id == 0)
        {
            StartCoroutine("UpLevelGun_1", _id);
        }
    }

    IEnumerator UpLevelGun_1(int _id)
    {
        yield return new WaitForSeconds(0.5f);
        _audio.PlayOneShot(allAudio[0]);
        uplevel_ui.SetActive(false);
        uplevel_ui1.SetActive(true);
        PlayerPrefs.SetInt("gunID", 1);
        yield return new WaitForSeconds(3f);
        uplevel_ui1.SetActive(false);
        StartCoroutine(loading());
    }

    void Update()
    {
        if (async != null)
        {
            // The int cast drops fractions of a percent, e.g. progress 0.456 gives percent 45 and
            // a slider value of 0.45.
            percent = (int)(async.progress * 100);
            us.value = percent / 100f;
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    IEnumerator loading()
    {
        async = SceneManager.LoadSceneAsync(1);
        yield return async;
    }
}
