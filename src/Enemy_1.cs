/*
 * Drives a melee enemy with one hit point that fades in, chases the player and lunges at it when
 * close. Start caches the player's transform from PlayerManager and runs EnemyAppear, which keeps
 * _IsDead true and the colliders off for the 1.5 s fade, so ChasingPlayer does nothing until then.
 * Each Update recomputes _PursuitVector, then either starts the EnemyAttack coroutine or steers
 * the Rigidbody2D toward the player, with _IsAttack keeping the two apart. The player is hurt by
 * trigger contact and by AnimationEventAttack. CheckHP and AnimationEventDeath handle death, a
 * possible dice drop and deactivation.
 */
using UnityEngine;
using PlayerManager;
using BackGroundManager;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;

// 标记为敌人_1
public class Enemy_1 : MonoBehaviour
{
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _AnimationAttack = "IsAttack";
    private string _AnimationDeath = "Death";
    private int _HP = 1;
    /// <summary>
    /// A 180° turn about Y mirrors the sprite, and identity is the other facing.
    /// </summary>
    private Quaternion _FlipRight = Quaternion.Euler(0, 180, 0);
    private Transform _PlayerTransform;
    /// <summary>
    /// Refreshed on every Update, even while fading, attacking or dead, and EnemyAttack reads it
    /// for facing.
    /// </summary>
    private Vector3 _PursuitVector;
    private bool _ISAttacked;
    private bool _IsAttack;
    private bool _IsDead;
    private bool _IsHurt;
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
        // Read in Start, so PlayerManager.Instance must exist by the first frame. The transform is
        // cached and never looked up again.
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;
        StartCoroutine(EnemyAppear());
    }
    private void Update()
    {
        ChasingPlayer();
        CheckHP();
    }
    // Tag 为 Player 的对象一进入自己的物理碰撞体的同时调用 HurtPlayer 方法
    async void OnTriggerEnter2D(Collider2D other)
    {
        // Every trigger entry is checked for dice damage first, whether or not it is the player.
        CheckAttacked(other);
        if (other.CompareTag(_Player) &&_IsHurt== false )
        {
            await HurtPlayer(1100);
        }
    }
    // 设置角色受伤间隔时间：在调用时将 _IsHurt 设置为 true 然后该方法延迟 1.1 秒再将 _IsHurt 设置为 false 
    private async Task HurtPlayer(int millisecondsDelay)
    {
        _IsHurt = true;
        PlayerManager.PlayerManager.Instance.HP--;
        await Task.Delay(millisecondsDelay);
        _IsHurt = false;
    }
    private void ChasingPlayer()
    {
        _PursuitVector = _PlayerTransform.position - transform.position;
        if (_IsDead == false) 
        {
            // The range test is a 4-unit square per axis, not a circle: an offset of (3.5, -3.9)
            // starts an attack, while (4.2, 0) keeps chasing. While _IsAttack is true neither
            // branch runs, so the coroutine owns the velocity.
            if (Mathf.Abs(_PursuitVector.x) <= 4 && Mathf.Abs(_PursuitVector.y) <= 4 && _IsAttack == false)
            {
                StartCoroutine(EnemyAttack(_PursuitVector));
            }
            else if (_IsAttack==false) 
            {
                // A player to the left (negative x) keeps the identity rotation, and one to the
                // right gets the mirrored rotation.
                if (_PursuitVector.x < 0)
                {
                    transform.rotation = Quaternion.identity;
                }
                else
                {
                    transform.rotation = _FlipRight;
                }
                // The offset is normalized, so the chase speed is a constant 2 units/s at any
                // distance.
                _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 2;
            }
        }
    }
    private void CheckHP()
    {
        // Once HP is 0 this block repeats every Update until the object is deactivated.
        // StopAllCoroutines also ends a fade or lunge in progress.
        if (_HP <= 0)
        {
            _IsDead = true;
            _EnemyRigidbody2D.velocity = Vector2.zero;
            StopAllCoroutines();
            _EnemyAnimator.SetTrigger(_AnimationDeath);
        }
    }
    private void CheckAttacked(Collider2D other)
    {
        if (other.CompareTag(_Dice) && _ISAttacked == false)
        {
            // Only a Dice-tagged collider that is itself a trigger counts. Each entry costs one
            // HP, so with _HP starting at 1 the first hit kills.
            if (other.isTrigger == true)
                _HP--;
        }
    }
    private void AnimationEventAttack()
    {
        // Hurts the player if any Player-tagged collider lies within 1 unit of the enemy's centre
        // when this runs. The break limits it to one HP even if several colliders match.
        Collider2D[] _CheckPos = Physics2D.OverlapCircleAll(transform.position,1f);
        foreach (var item in _CheckPos)
        {
            if (item.CompareTag(_Player))
            {
                PlayerManager.PlayerManager.Instance.HP--;
                break;
            }
        }
    }
    private void AnimationEventDeath()
    {
        // The int overload of Random.Range excludes 100, so 10 of its 100 values (0–9) pass, a 10%
        // drop chance.
        if (Random.Range(0, 100) < 10)
        {
            // The first inactive object in G is reused, and if all of them are active nothing
            // drops.
            foreach (var item in BackGroundManager.BackGroundManager.Instance.G)
            {
                if (item.gameObject.activeSelf == false)
                {
                    item.transform.position = this.transform.position;
                    item.SetActive(true);
                    // The drop starts at the enemy's position and is animated to 2 units above it.
                    BackGroundManager.BackGroundManager.Instance.StartDiceAnimation(item.transform, item.transform.position, item.transform.position + targetPositionDifference, 8f);
                    break;
                }
            }
        }
        gameObject.SetActive(false);
    }

    private static Vector3 targetPositionDifference = new Vector3(0, 2);
    private IEnumerator EnemyAppear()
    {
        // Both the child's and the root's BoxCollider2D stay off until the fade ends, so neither
        // produces trigger contacts while the enemy is appearing.
        BoxCollider2D _ColliderOne=transform.GetChild(0).GetComponent<BoxCollider2D>();
        Debug.Log("先1:" + _ColliderOne.enabled);
        _ColliderOne.enabled = false;
        Debug.Log("后1:" + _ColliderOne.enabled);

        BoxCollider2D _ColliderTwo= this.GetComponent<BoxCollider2D>();
        _ColliderTwo.enabled = false;
        Debug.Log("中1" + _ColliderOne.enabled);
        _IsDead = true;
        float timer = 0.0f;
        Color startColor = _EnemySpriteRenderer.color;
        this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);
        Debug.Log("中2" + _ColliderOne.enabled);
        while (true)
        {
            Debug.Log("中3" + _ColliderOne.enabled);
            if (timer >= 1.5f)
                break;
            // timer counts seconds and alpha uses timer/1.5, so alpha reaches 1 at timer 1.5,
            // when the loop exits.
            timer += Time.deltaTime;
            Debug.Log("中4" + _ColliderOne.enabled);
            // SmoothStep eases in and out. At timer 0.375 (t = 0.25) alpha is about 0.156, and at
            // 0.75 it is 0.5.
            float alpha = Mathf.SmoothStep(0f, 1f, timer / 1.5f);
            Debug.Log("中5" + _ColliderOne.enabled);
            this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
            Debug.Log("中6" + _ColliderOne.enabled);
            yield return null;
            Debug.Log("中7" + _ColliderOne.enabled);
        }
        Debug.Log("先2:" + _ColliderOne.enabled);
        _ColliderOne.enabled = true;
        _ColliderTwo.enabled = true;
        Debug.Log("后2:" + _ColliderOne.enabled);
        // Restores the original colour, including its original alpha.
        _EnemySpriteRenderer.color = startColor;
        _IsDead = false;
    }
    private IEnumerator EnemyAttack(Vector3 PursuitVector)
    {
        // This reads the field, which still equals the parameter here because a coroutine runs
        // synchronously up to its first yield.
        if (_PursuitVector.x < 0)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            transform.rotation = _FlipRight;
        }
        _IsAttack = true;
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack, true);
        yield return new WaitForSeconds(0.48f);
        // After a 0.48 s wind-up standing still, the enemy dashes for 0.5 s at 8 units/s. It
        // follows the direction captured when the attack began, not the player's current position.
        _EnemyRigidbody2D.velocity = PursuitVector.normalized * 8;
        yield return new WaitForSeconds(0.5f);
        // Velocity is not reset here, so the dash speed lasts until the next Update's
        // ChasingPlayer overwrites it.
        _EnemyAnimator.SetBool(_AnimationAttack, false);
        _IsAttack = false;
    }
}
