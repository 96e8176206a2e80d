/*
 * Drives a ranged enemy with 2 HP that fades in, drifts toward the player and fires pooled bullets
 * when the player is in range. Start caches the player transform, creates eight bullets from a
 * Resources prefab and runs EnemyAppear. That one list is reused for every shot. Each Update moves
 * the enemy or starts EnemyAttack, checks health and runs CheckBullet, which tests the active
 * bullets for hits. Dice hits subtract a digit taken from the dice collider's name, with a 300 ms
 * lockout between hits. On death the enemy may hurt a nearby player, may drop a dice object, and
 * sends every bullet back to the pool.
 */
using UnityEngine;
using PlayerManager;
using BackGroundManager;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;

// 标记为敌人_2
public class Enemy_2 : MonoBehaviour
{
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _Wall = "Wall";
    private string _AnimationAttack = "IsAttack";
    private string _AnimationDeath = "Death";
    private int _HP = 2;
    private Quaternion _FlipRight = Quaternion.Euler(0, 180, 0);
    private Transform _PlayerTransform;
    private Vector3 _PursuitVector;
    private bool _ISAttacked;
    private bool _IsAttack;
    private bool _IsDead;
    // 创建一个用于存放子弹脚本的集合
    private List<Rigidbody2D> _List_Bullet = new List<Rigidbody2D>();
    private Rigidbody2D _EnemyRigidbody2D;
    private Animator _EnemyAnimator;
    private SpriteRenderer _EnemySpriteRenderer;
    private void Awake()
    {
        _EnemyRigidbody2D = GetComponent<Rigidbody2D>();
        _EnemySpriteRenderer = GetComponent<SpriteRenderer>();
        _EnemyAnimator = GetComponent<Animator>();
    }
    private void Start()
    {
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;
        // 创建一定数量的子弹
        for (int i = 0; i < 8; i++)
        {
            // Resources.Load finds the prefab by path at runtime. Only the Rigidbody2D is kept,
            // because firing just sets position, active state and velocity.
            _List_Bullet.Add(Instantiate(Resources.Load("BulletPrefab/002Bullet") as GameObject).GetComponent<Rigidbody2D>());
        }
        StartCoroutine(EnemyAppear());
    }
    private void Update()
    {
        ChasingPlayer();
        CheckHP();
        // Runs after movement, so bullets are tested at their positions for this frame.
        CheckBullet();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckAttacked(other);
    }
    private void ChasingPlayer()
    {
        _PursuitVector = _PlayerTransform.position - transform.position;
        if (_IsDead == false)
        {
            // The attack range is a 5-unit square per axis: an offset of (5, 5) still attacks, but
            // (5.1, 0) does not. _PursuitVector keeps tracking the player during an attack, and
            // AnimationEventAttack aims with it.
            if (Mathf.Abs(_PursuitVector.x) <= 5 && Mathf.Abs(_PursuitVector.y) <= 5 && _IsAttack == false)
            {
                StartCoroutine(EnemyAttack());
            }
            else if (_IsAttack == false)
            {
                // A player to the left (negative x) gets the 180° Y rotation, and one to the right
                // gets identity.
                if (_PursuitVector.x < 0)
                {
                    transform.rotation = _FlipRight;
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                }
                // The approach speed is fixed at 0.8 units/s, whatever the distance.
                _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 0.8f;
            }
        }
    }
    private void CheckHP()
    {
        if (_HP <= 0)
        {
            _IsDead = true;
            _EnemyRigidbody2D.velocity = Vector2.zero;
            StopAllCoroutines();
            _EnemyAnimator.SetTrigger(_AnimationDeath);
        }
    }
    // 检查子弹
    private void CheckBullet()
    {
        // Each active bullet scans a 0.2-unit circle. Touching a Player collider removes the
        // bullet and takes one HP, and touching a Wall only removes it. A bullet that touches
        // neither keeps flying.
        foreach (var item in _List_Bullet)
        {
            if (item.gameObject.activeSelf == true)
            {
                // 检查子弹的作用范围
                Collider2D[] _CheckPos = Physics2D.OverlapCircleAll(item.transform.position, 0.2f);
                foreach (var item_2 in _CheckPos)
                {
                    if (item_2.CompareTag(_Player))
                    {
                        item.gameObject.SetActive(false);
                        PlayerManager.PlayerManager.Instance.HP--;
                    }
                    else if (item_2.CompareTag(_Wall))
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    private async void CheckAttacked(Collider2D other)
    {
        // AttackedInterval sets _ISAttacked for 300 ms, so dice colliders that enter during that
        // window are ignored.
        if (other.CompareTag(_Dice) && _ISAttacked == false)
        {
            if (other.isTrigger == true)
                await AttackedInterval(300, other);
        }
    }
    private async Task AttackedInterval(int millisecondsDelay,Collider2D other)
    {
        _ISAttacked = true;
        // Damage is the digit at index 5 of the dice collider's name, so a sixth character of '3'
        // removes 3 HP. A shorter name makes the indexer throw, and a non-digit there makes
        // int.Parse throw.
        this._HP -= int.Parse(other.name[5].ToString());
        await Task.Delay(millisecondsDelay);
        _ISAttacked = false;
    }
    private void AnimationEventAttack()
    {
        // Fires the first inactive bullet from the enemy's position at 6 units/s along the latest
        // offset to the player. If all eight bullets are active, no shot is fired.
        foreach (var item in _List_Bullet)
        {
            if (item.gameObject.activeSelf == false)
            {
                item.transform.position = transform.position;
                item.gameObject.SetActive(true);
                item.velocity = _PursuitVector.normalized * 6;
                break;
            }
        }
    }

    // 死亡动画帧事件，检查周围是否有角色，如果有则进行伤害
    private void AnimationEventDeath()
    {
        // The player loses at most one HP if any of its colliders lies within 1.5 units of the
        // enemy.
        Collider2D[] _CheckPos = Physics2D.OverlapCircleAll(transform.position, 1.5f);
        foreach (var item in _CheckPos)
        {
            if (item.CompareTag(_Player))
            {
                PlayerManager.PlayerManager.Instance.HP--;
                break;
            }
        }
        // Gives a 10% chance (values 0–9 out of 0–99) of reusing the first inactive object in G.
        // If every one is active, nothing drops.
        if (Random.Range(0, 100) < 10)
        {
            foreach (var item in BackGroundManager.BackGroundManager.Instance.G)
            {
                if (item.gameObject.activeSelf == false)
                {
                    item.transform.position = this.transform.position;
                    item.SetActive(true);
                    BackGroundManager.BackGroundManager.Instance.StartDiceAnimation(item.transform, item.transform.position, item.transform.position + targetPositionDifference, 8f);
                    break;
                }
            }
        }
        // Deactivating the enemy stops CheckBullet, so the bullets still in flight go back to the
        // pool.
        foreach (var item in _List_Bullet) item.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The offset from the enemy's position to where the dropped object's animation ends.
    /// </summary>
    private static Vector3 targetPositionDifference = new Vector3(0, 2);
    private IEnumerator EnemyAppear()
    {
        // This enemy's child holds a CircleCollider2D, and it stays off with the root
        // BoxCollider2D until the fade ends.
        CircleCollider2D _ColliderOne = transform.GetChild(0).GetComponent<CircleCollider2D>();
        _ColliderOne.enabled = false;
        BoxCollider2D _ColliderTwo = this.GetComponent<BoxCollider2D>();
        _ColliderTwo.enabled = false;

        // Setting _IsDead here blocks ChasingPlayer during the fade. The flag is cleared only at
        // the end.
        _IsDead = true;
        float timer = 0.0f;
        Color startColor = _EnemySpriteRenderer.color;
        this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);
        // The fade takes 1.5 s, and alpha hits 1 exactly as the loop ends.
        while (timer < 1.5f)
        {
            timer += Time.deltaTime;
            // At timer 1.125 (t = 0.75) SmoothStep gives an alpha of about 0.84.
            float alpha = Mathf.SmoothStep(0f, 1f, timer / 1.5f);
            this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
            yield return null;
        }
        _ColliderOne.enabled = true;
        _ColliderTwo.enabled = true;
        // Restores the original colour, including its alpha.
        _EnemySpriteRenderer.color = startColor;
        _IsDead = false;
    }
    // 敌人子弹攻击
    private IEnumerator EnemyAttack()
    {
        if (_PursuitVector.x < 0)
        {
            transform.rotation = _FlipRight;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }
        _IsAttack = true;
        // The enemy stands still for the 0.98 s attack. If the player is still in range, the next
        // Update starts another attack, so attacks repeat back to back.
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack, true);
        yield return new WaitForSeconds(0.98f);
        _EnemyAnimator.SetBool(_AnimationAttack, false);
        _IsAttack = false;
    }
}
