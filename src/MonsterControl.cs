/*
 * Drives this object's Animator from the keyboard: while A, B, C or D is held, every frame it sets
 * Idle or fires the Attack, Die or Hit trigger.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour
{
    public Animator _anim;
    void Start()
    {
        _anim = GetComponent<Animator>();
    }


    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            _anim.SetBool("Idle", true);
        }
        if (Input.GetKey(KeyCode.B))
        {
            _anim.SetTrigger("Attack");
        }
        if (Input.GetKey(KeyCode.C))
        {
            _anim.SetTrigger("Die");
        }
        if (Input.GetKey(KeyCode.D))
        {
            _anim.SetTrigger("Hit");
        }
    }
}
