/*
 * Drives a short-range melee enemy with 3 HP that fades in, walks toward the player and strikes
 * once the player is within one unit on both axes. Update recomputes the offset to the player,
 * then steers the Rigidbody2D or starts EnemyAttack, and then checks health. _IsAttack keeps the
 * enemy still for the 0.98 s attack. AnimationEventAttack tests the strike in a small circle just
 * ahead of the enemy. Dice triggers subtract a digit from the dice's name with a 300 ms lockout,
 * and AnimationEventDeath may drop a dice object before deactivating the enemy.
 */
using UnityEngine;
using PlayerManager;
using BackGroundManager;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;

// 标记为敌人_3
public class Enemy_3 : MonoBehaviour
{
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _AnimationAttack = "IsAttack";
    private string _AnimationDeath = "Death";
    private int _HP = 3;
    private Quaternion _FlipRight = Quaternion.Euler(0, 180, 0);
    private Transform _PlayerTransform;
    private Vector3 _PursuitVector;
    private bool _ISAttacked;
    private bool _IsAttack;
    private bool _IsDead;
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
        // Cached once in Start, so PlayerManager.Instance must be ready by the first frame.
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;
        StartCoroutine(EnemyAppear());
    }
    private void Update()
    {
        ChasingPlayer();
        CheckHP();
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
            // The enemy attacks only when nearly touching: an offset of (0.8, -0.6) attacks, while
            // (1.2, 0) keeps it walking at 0.8 units/s.
            if (Mathf.Abs(_PursuitVector.x) <= 1 && Mathf.Abs(_PursuitVector.y) <= 1 && _IsAttack == false)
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
                _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 0.8f;
            }
        }
    }
    private void CheckHP()
    {
        // Repeats every Update once HP is 0 until the object is deactivated. It stops movement and
        // all coroutines, including an unfinished fade.
        if (_HP <= 0)
        {
            _IsDead = true;
            _EnemyRigidbody2D.velocity = Vector2.zero;
            StopAllCoroutines();
            _EnemyAnimator.SetTrigger(_AnimationDeath);
        }
    }
    
    private async void CheckAttacked(Collider2D other)
    {
        // Only a trigger collider tagged Dice counts, and only while no 300 ms lockout is running.
        if (other.CompareTag(_Dice) && _ISAttacked == false)
        {
            if (other.isTrigger == true)
                await AttackedInterval(300, other);
        }
    }
    private async Task AttackedInterval(int millisecondsDelay, Collider2D other)
    {
        _ISAttacked = true;
        // Subtracts the digit at index 5 of the dice's name, so a '2' there removes 2 HP. A
        // shorter name or a non-digit throws.
        this._HP -= int.Parse(other.name[5].ToString());
        await Task.Delay(millisecondsDelay);
        _ISAttacked = false;
    }
    private void AnimationEventAttack()
    {
        // The 0.2-radius hit circle is centred ahead of the enemy by 0.3 times the x part of the
        // unit offset. Straight right gives +0.3, a 45° diagonal about 0.21, and directly above
        // gives 0.
        Collider2D[] _CheckPos = Physics2D.OverlapCircleAll(transform.position + new Vector3(_PursuitVector.normalized.x * 0.3f, 0), 0.2f);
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
        // The int range 0–99 has 10 values below 10, a 10% drop chance.
        if (Random.Range(0, 100) < 10)
        {
            // Takes the first inactive object in G, places it here and lifts it 2 units. If every
            // one is active, nothing drops.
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
        gameObject.SetActive(false);
    }
    private static Vector3 targetPositionDifference = new Vector3(0, 2);
    private IEnumerator EnemyAppear()
    {
        // The child's CapsuleCollider2D and the root's BoxCollider2D stay off until the fade ends,
        // so no trigger contacts happen meanwhile.
        CapsuleCollider2D _ColliderOne = transform.GetChild(0).GetComponent<CapsuleCollider2D>();
        _ColliderOne.enabled = false;
        BoxCollider2D _ColliderTwo = this.GetComponent<BoxCollider2D>();
        _ColliderTwo.enabled = false;

        // Blocks ChasingPlayer while the enemy is still appearing.
        _IsDead = true;
        float timer = 0.0f;
        Color startColor = _EnemySpriteRenderer.color;
        this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);
        // Same timing as the other enemies: 1.5 s to full opacity.
        while (timer < 1.5f)
        {
            timer += Time.deltaTime;
            // Halfway, at 0.75 s, the eased alpha is 0.5.
            float alpha = Mathf.SmoothStep(0f, 1f, timer / 1.5f);
            this._EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
            yield return null;
        }
        _ColliderOne.enabled = true;
        _ColliderTwo.enabled = true;
        // Restores the original alpha rather than the last computed one.
        _EnemySpriteRenderer.color = startColor;
        _IsDead = false;
    }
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
        // The enemy stays still during the 0.98 s attack. While the player stays in range, a new
        // attack starts on the next Update.
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack, true);
        yield return new WaitForSeconds(0.98f);
        _EnemyAnimator.SetBool(_AnimationAttack, false);
        _IsAttack = false;
    }
}
