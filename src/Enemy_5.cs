/*
 * Drives a 5 HP enemy that fades in, drifts toward the player and, when close, plays a long attack
 * that fires bursts of four bullets from a pool of fifty. Start caches the player transform,
 * creates the pool from a Resources prefab and runs EnemyAppear. Update then moves the enemy or
 * starts EnemyAttack, checks health and runs CheckBullet to test active bullets for hits.
 * AnimationEventAttackOne fires along the axes and AnimationEventAttackTwo along the diagonals,
 * both by turning a base direction in steps of 90°. Dice hits subtract a digit from the dice's
 * name with a 300 ms lockout. On death the enemy may drop a dice object and sends every bullet
 * back to the pool.
 */
using UnityEngine;
using PlayerManager;
using BackGroundManager;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;

// 标记为敌人_5
public class Enemy_5 : MonoBehaviour
{
    // 用于生成子弹的方向
    Vector2 Direction45D = new Vector2(Mathf.Cos(Mathf.PI / 4 * 1), Mathf.Sin(Mathf.PI / 4 * 1)).normalized;
    /// <summary>
    /// Each application turns a vector 90° counter-clockwise about Z. Direction45D above is the
    /// unit vector (0.707, 0.707).
    /// </summary>
    Quaternion RotationDeviation = Quaternion.Euler(0, 0, 90);
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _Wall = "Wall";
    private string _AnimationAttack = "IsAttack";
    private string _AnimationDeath = "Death";
    private int _HP = 5;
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
        // 创建五十个子弹
        for (int i = 0; i < 50; i++)
        {
            // Fifty bullets leave room for several four-bullet bursts in flight at once.
            _List_Bullet.Add(Instantiate(Resources.Load("BulletPrefab/005Bullet") as GameObject).GetComponent<Rigidbody2D>());
        }
        StartCoroutine(EnemyAppear());
    }
    private void Update()
    {
        ChasingPlayer();
        CheckHP();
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
            // The range is a 5.5-unit square per axis, so an offset of (5, -5.5) attacks and (6,
            // 0) does not.
            if (Mathf.Abs(_PursuitVector.x) <= 5.5f && Mathf.Abs(_PursuitVector.y) <= 5.5f && _IsAttack == false)
            {
                StartCoroutine(EnemyAttack());
            }
            else if (_IsAttack == false)
            {
                if (_PursuitVector.x < 0)
                {
                    transform.rotation = _FlipRight;
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                }
                // The normalized offset with no factor gives a chase speed of 1 unit/s.
                _EnemyRigidbody2D.velocity = _PursuitVector.normalized;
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
        // Each active bullet scans a 0.2-unit circle. A Player hit removes the bullet and takes
        // one HP, a Wall hit only removes it, and any other bullet keeps flying.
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
        if (other.CompareTag(_Dice) && _ISAttacked == false)
        {
            // The 300 ms lockout from AttackedInterval makes dice entering during that window do
            // nothing.
            if (other.isTrigger == true)
                await AttackedInterval(300, other);
        }
    }
    private async Task AttackedInterval(int millisecondsDelay, Collider2D other)
    {
        _ISAttacked = true;
        // Damage is the digit at index 5 of the dice collider's name, so a '4' removes 4 HP. A
        // shorter name or a non-digit there throws.
        this._HP -= int.Parse(other.name[5].ToString());
        await Task.Delay(millisecondsDelay);
        _ISAttacked = false;
    }
    // 子弹攻击模式（二）
    private void AnimationEventAttackTwo()
    {
        // Counts the bullets fired in this burst, and the count also sets how many extra 90° turns
        // the next bullet adds.
        int _FiredCount = 0;
        Quaternion _DirectionDeviation = Quaternion.identity;
        foreach (var item in _List_Bullet)
        {
            if (item.gameObject.activeSelf == false)
            {
                item.transform.position = transform.position;
                item.gameObject.SetActive(true);
                for (int i = 0; i < _FiredCount; i++)
                {
                    // The turns accumulate: bullet k adds k more turns to the previous rotation,
                    // giving totals of 0°, 90°, 270° and 540° (that is, 180°), so each of the four
                    // directions is used once.
                    _DirectionDeviation *= RotationDeviation;
                }
                // Those turns applied to the up-right diagonal send bullets up-right, up-left,
                // down-right and down-left at 6 units/s.
                item.velocity = _DirectionDeviation * Direction45D * 6;
                _FiredCount++;
            }
            // The burst stops after four shots. If fewer than four inactive bullets remain, the
            // burst is smaller.
            if (_FiredCount >= 4)
                return;
        }
    }
    // 子弹攻击模式（一）
    private void AnimationEventAttackOne()
    {
        int _FiredCount = 0;
        Quaternion _DirectionDeviation = Quaternion.identity;
        foreach (var item in _List_Bullet)
        {
            if (item.gameObject.activeSelf == false)
            {
                item.transform.position = transform.position;
                item.gameObject.SetActive(true);
                for (int i = 0; i < _FiredCount; i++)
                {
                    _DirectionDeviation *= RotationDeviation;
                }
                // Vector2.up turned by 0°, 90°, 270° and 180° gives up, left, right and down, at 6
                // units/s.
                item.velocity = _DirectionDeviation * Vector2.up * 6;
                _FiredCount++;
            }
            if (_FiredCount >= 4)
                return;
        }
    }
    private void AnimationEventDeath()
    {
        // The int range 0–99 has 10 values below 10, a 10% drop chance. The drop reuses the first
        // inactive object in G and is lifted 2 units.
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
        // CheckBullet stops with this object, so the bullets still in flight go back to the pool.
        foreach (var item in _List_Bullet) item.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    private static Vector3 targetPositionDifference = new Vector3(0, 2);
    private IEnumerator EnemyAppear()
    {
        // Both BoxColliders stay off until the fade ends, so the enemy has no trigger contacts
        // while appearing.
        BoxCollider2D _ColliderOne = transform.GetChild(0).GetComponent<BoxCollider2D>();
        _ColliderOne.enabled = false;
        BoxCollider2D _ColliderTwo = this.GetComponent<BoxCollider2D>();
        _ColliderTwo.enabled = false;
        // Blocks ChasingPlayer until the fade completes.
        _IsDead = true;
        float timer = 0.0f;
        Color startColor = _EnemySpriteRenderer.color;
        this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);
        while (timer < 1.5f)
        {
            timer += Time.deltaTime;
            // The eased alpha is 0.5 at 0.75 s and is clamped to 1 once the timer passes 1.5 s.
            float alpha = Mathf.SmoothStep(0f, 1f, timer / 1.5f);
            this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
            yield return null;
        }
        _ColliderOne.enabled = true;
        _ColliderTwo.enabled = true;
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
        // The enemy stands still through the 2.98 s animation and a further 3 s wait before
        // _IsAttack clears. In range it therefore attacks about every 6 s and never moves.
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack, true);
        yield return new WaitForSeconds(2.98f);
        _EnemyAnimator.SetBool(_AnimationAttack, false);
        yield return new WaitForSeconds(3);
        _IsAttack = false;
    }
}
