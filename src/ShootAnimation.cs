/*
 * Restarts a firing particle effect and, on rolls 81 to 99 out of 0 to 99, deals 20 damage to the
 * player through PlayerController. Close just stops the effect.
 */
using UnityEngine;

/// <summary>
/// 开火动画主控脚本
/// </summary>
public class ShootAnimation : MonoBehaviour {
    public ParticleSystem effect;
    // Use this for initialization
    void Start ()
    {
    }
	
	public void Show()
    {
        int roll = Random.Range(0, 100);
        if (roll>80)
        {
            PlayerController.m_PlayerController.Hitby(20);
        }
        if (effect == null)
            return;
        effect.Stop();
        effect.Play();
    }

    public void Close()
    {
        if (effect == null)
            return;
        effect.Stop();
    }
}
