/*
 * Collects objects tagged Monster that enter the trigger and drops destroyed or dead ones each
 * frame. Every attackInterval seconds it spawns a bullet aimed at the earliest remaining target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能炮台：记录进入范围的怪物，开启时每隔一段时间向第一个怪物发射子弹。
/// </summary>
public class TowerAttack : MonoBehaviour
{
    public GameObject bulletPrefab;  //炮台子弹
    public float attackInterval = 1f; //发射间隔
    private List<GameObject> targets = new List<GameObject>();
    private float timer;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Monster") && !targets.Contains(other.gameObject))
        {
            targets.Add(other.gameObject);
        }
    }

    /// <summary>
    /// 移除死亡的怪物
    /// </summary>
    public void RemoveTarget(GameObject obj)
    {
        targets.Remove(obj);
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // Each target needs a Moveing component, since its MonsterHP is read here.
        targets.RemoveAll(t => t == null || t.GetComponent<Moveing>().MonsterHP <= 0); // 只打还活着的怪物
        // timer keeps growing while no target is near, so the first monster to arrive is fired at
        // in that same frame.
        if (timer >= attackInterval && targets.Count > 0)
        {
            timer = 0;
            GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
            bullet.GetComponent<Bullet>().SetTarget(targets[0].transform);
        }
    }
}
