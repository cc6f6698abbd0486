/*
 * Moves a projectile and applies its effect on trigger contact, with the behaviour chosen by id.
 * Monster shots (id 2) are fired by Moveing.LongAttack toward the exit and lower the manager's
 * HeadTowerHp. Ids 1 and 3 damage the Moveing on Target, and id 4 damages whichever Monster it
 * touches.
 */
using UnityEngine;
public class Bullet : MonoBehaviour
{
    public float speed; //  子弹的移动速度
    public Transform Target;    //确认目标
    public float Aggressivity; // 子弹的攻击力
    public float AddMonsterAggressivity;//  怪物附加的攻击力
    public int id; //  1 为火球  2为怪物远程攻击  3 火球喷发  4 直线子弹
    public GameObject FireSputtering;  // 火球喷发

    public Material Shuijing;
    public void SetTarget(Transform _target)
    {
        Target = _target;
    }
    public void SetAggressivity(float _aggressivity)
    {
        AddMonsterAggressivity = _aggressivity;
    }

    void Start()
    {

    }

    void Update()
    {
        // Id 4 is never steered here. Every other id turns toward Target each frame and moves
        // forward, so it homes on Target even if Target moves.
        if (id != 4)
        {
            transform.LookAt(Target.position);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }

    //当子弹和目标碰撞时扣除目标血量并销毁自己
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Monster" && id == 1)
        {
            // Ids 1 and 3 subtract from Target's HP rather than the collider's, so touching any
            // Monster damages the assigned target.
            float _monsterHp = Target.GetComponent<Moveing>().MonsterHP - Aggressivity;
            Target.GetComponent<Moveing>().SetMonsterHP(_monsterHp);
            Destroy(gameObject);
        }
        if (other.gameObject.tag == "Monster" && id == 3)
        {
            GameObject Fs = Instantiate(FireSputtering, other.gameObject.transform.position, Quaternion.identity);
            float _monsterHp = Target.GetComponent<Moveing>().MonsterHP - Aggressivity;
            Target.GetComponent<Moveing>().SetMonsterHP(_monsterHp);
            Destroy(Fs, 1.5f);
            // Id 3 keeps the spread effect for 1.5 s and itself for 1.6 s, so until then another
            // Monster contact damages Target again.
            Destroy(gameObject, 1.6f);
        }
        if (other.gameObject.tag == "Player" && id == 2)
        {
            DefensiveTowerGameManager.Instance._audio.PlayOneShot(DefensiveTowerGameManager.Instance._audioList[12]);
            // Uses this bullet's own Aggressivity scaled by the manager's. For example, 11 and 2
            // give 10 × 11 × 2 / 22 = 10 HP.
            DefensiveTowerGameManager.Instance.HeadTowerHp = DefensiveTowerGameManager.Instance.HeadTowerHp - 10 * Aggressivity * DefensiveTowerGameManager.Instance.Aggressivity / 22f;
            print(DefensiveTowerGameManager.Instance.HeadTowerHp);
            Destroy(gameObject);
        }

        if (other.gameObject.tag == "Monster" && id == 4)
        {
            print("-----------------");
            // Unlike ids 1 and 3, the HP comes from the collided object's Moveing.
            float _monsterHp = other.gameObject.GetComponent<Moveing>().MonsterHP - Aggressivity;
            other.gameObject.GetComponent<Moveing>().SetMonsterHP(_monsterHp);
            Destroy(gameObject);
        }
    }

    void Rest_Color()
    {
        Shuijing.color = new Color(1, 1, 1, 1);
    }
}
