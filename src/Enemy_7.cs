/*
 * Runs a two-phase boss that chases the player each frame and keeps one timed action running at a
 * time, guarded by _IsAttack. Above 10 HP it repeats Bombing; at 10 HP or less it switches
 * permanently to Impact dashes. _EnemyCoroutine stops a second phase attack from starting while
 * one is running, and it also holds the cooldown. AnimationEventBulletAttack launches a pooled
 * bomb toward a pooled warning marker under the player. CheckBullet then starts AnimationOver,
 * which detonates the bomb when it reaches the marker. _IsDead blocks all chasing during the
 * fade-in and after death, and death hides every pooled object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class Enemy_7 : MonoBehaviour
{

    // 記錄玩家的座標
    private Transform _PlayerTransform;

    // 玩家給予敵人的向量
    private Vector3 _PursuitVector;

    // 設定Tag及動畫變數
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _AnimationAttack_1 = "IsAttack_1";
    private string _AnimationAttack_2 = "IsAttack_2";
    private string _AnimationDeath = "Death";
    private string _AnimationExplosion = "IsExplosion";

    // 設定初始血量
    private int _HP = 20;


    #region boolean variables

    // 判斷炸彈射出的判斷
    private bool _IsBullet;

    // 敵人受傷的冷卻
    private bool _ISAttacked = false;

    // 判斷是否已經攻擊
    private bool _IsAttack = false;

    // 判斷敵人死亡的狀態
    private bool _IsDead;

    // 敵人是否切換第二階段
    private bool _ChangeStatu = false;

    #endregion


    #region Coroutines

    // 敵人的協程
    private Coroutine _EnemyCoroutine;
    #endregion



    #region Animator特效

    // 儲存特效的清單
    private Animator[] _SpecialEffects = new Animator[2];
    #endregion

    #region Element

    // 角致翻轉的向量
    private Quaternion _FlipRight = Quaternion.Euler(0, 180, 0);

    // 自己身上的RigidBody物件
    private Rigidbody2D _EnemyRigidbody2D;
    // 自己身上的Animator物件
    private Animator _EnemyAnimator;
    // 自己身上的SpriteRenderer物件
    private SpriteRenderer _EnemySpriteRenderer;

    #endregion


    #region 使用中的物件

    // 正在使用中的炸彈顯示區物件
    private GameObject _UsingWarningArea;

    // 正在使用中的炸彈
    private Rigidbody2D _UsingRigidbody2D;
    #endregion


    #region SpecialAttack

    // 炸彈的清單
    private List<Rigidbody2D> _List_Bomb = new List<Rigidbody2D>();

    // 炸彈顯示屬性清單
    private List<GameObject> _List_WarningArea = new List<GameObject>();

    #endregion

    private void Awake()
    {
        _EnemyRigidbody2D = GetComponent<Rigidbody2D>();
        _EnemySpriteRenderer = GetComponent<SpriteRenderer>();
        _EnemyAnimator = GetComponent<Animator>();


        // 自動產生炸彈動畫特效的物件
        _SpecialEffects[0] = Instantiate(Resources.Load("EnemyPrefab/NormalAttackSpecialEffect") as GameObject).GetComponent<Animator>();
        // Both effect objects are created once and shown or hidden by EffectSetFalse each time
        // they are used.
        _SpecialEffects[1] = Instantiate(Resources.Load("EnemyPrefab/SpecialAttackSpecialEffect") as GameObject).GetComponent<Animator>();
    }

    private void Start()
    {
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;

        for (int i = 0; i < 5; i++)
        {
            // There are five bombs and five markers. They are not paired by index; each launch
            // takes the first inactive one from each list.
            _List_Bomb.Add(Instantiate(Resources.Load("BulletPrefab/007Bullet") as GameObject).GetComponent<Rigidbody2D>());
            _List_WarningArea.Add(Instantiate(Resources.Load("BulletPrefab/WarningArea") as GameObject));
        }
        // 出場協程
        StartCoroutine(EnemyAppear());

    }

    private void Update()
    {
        ChasingPlayer();
        CheckHP();
        CheckBullet();
    }

    // 當碰到物件時...
    private void OnTriggerEnter2D(Collider2D other) => CheckAttacked(other);


    // 玩家尋跡
    private void ChasingPlayer()
    {
        // The vector is refreshed every frame, even when the boss is dead, so every coroutine that
        // reads it sees the player's current offset.
        _PursuitVector = _PlayerTransform.position - transform.position;

        // EnemyAppear sets _IsDead to true, so there is no movement or attack during the fade-in.
        if (_IsDead == false)
        {
            if (_IsAttack == false)
            {

                if (_ChangeStatu == false)
                // 血量大於10 動畫轉換1
                {

                    // 協程為空
                    if (_EnemyCoroutine == null)
                    {
                        // StartCoroutine runs Bombing up to its first yield immediately, so
                        // _IsAttack is already true when the range check below runs in the same
                        // frame. Bombing clears the handle after 0.95 + 4.95 = 5.9 s, so bombings
                        // start at most once every 5.9 s.
                        _EnemyCoroutine = StartCoroutine(Bombing());
                    }

                }
                else
                // 當血量低於10...
                {
                    // 協程為空
                    if (_EnemyCoroutine == null)
                    {
                        _EnemyCoroutine = StartCoroutine(Impact());
                    }
                }
            }
            // The range is a box, not a circle. An offset of (1.4, 1.4), about 1.98 units away,
            // still counts as in range.
            if (Mathf.Abs(_PursuitVector.x) <= 1.5f && Mathf.Abs(_PursuitVector.y) <= 1.5f && _IsAttack == false)
            {
                // 執行協程
                StartCoroutine(EnemyAttack());
            }
            else if (_IsAttack == false)
            {

                if (_PursuitVector.x < 0)
                {
                    this.transform.rotation = _FlipRight;
                }
                else
                {
                    this.transform.rotation = Quaternion.identity;
                }
                // The boss moves toward the player at 1 unit per second, and only while no action
                // holds _IsAttack.
                _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 1f;
            }
        }
    }

    private void CheckHP()
    {
        // This branch runs every frame while _HP is zero or below, re-hiding the pools and setting
        // Death2 again each time.
        if (_HP <= 0)
        {
            _IsDead = true;
            _EnemyRigidbody2D.velocity = Vector2.zero;
            // This ends Bombing or Impact and leaves _EnemyCoroutine set, but _IsDead already
            // stops ChasingPlayer from starting anything new. AttackedInterval is a Task rather
            // than a coroutine, so it is not stopped and can keep lowering _HP.
            StopAllCoroutines();
            // StopAllCoroutines also stops any bomb explosion or effect still running, so their
            // objects are hidden here.
            foreach (Rigidbody2D Object in _List_Bomb) Object.gameObject.SetActive(false);
            foreach (GameObject Object in _List_WarningArea) Object.SetActive(false);
            foreach (Animator Object in _SpecialEffects) Object.gameObject.SetActive(false);
            _EnemyAnimator.SetTrigger("Death2");
        }
        else if (_HP <= 10)
        {
            _EnemyAnimator.SetTrigger(_AnimationDeath);
            // _ChangeStatu is never cleared, so phase two is permanent. A Bombing already running
            // still finishes its cooldown, because Impact starts only once _EnemyCoroutine is
            // null. While _HP stays between 1 and 10, the trigger is set every frame.
            _ChangeStatu = true;
        }
    }



    private void CheckBullet()
    {
        foreach (Rigidbody2D Object in _List_Bomb)
        {
            // The loop only decides whether to start a detonation. AnimationOver is given the most
            // recently launched bomb and marker, not the object the loop found. _IsBullet prevents
            // a second detonation from starting while one is running.
            if (_IsBullet == false && Object.gameObject.activeSelf == true)
            {
                StartCoroutine(AnimationOver(_UsingRigidbody2D, _UsingWarningArea));
                break;
            }
        }
    }

    // 炸彈爆破
    private IEnumerator AnimationOver(Rigidbody2D rigidbody2D, GameObject WarningArea)
    {
        // This is set before the first yield, so a CheckBullet in the same frame cannot start
        // another detonation.
        _IsBullet = true;

        // Waits until the bomb comes within 0.1 of its warning area, or has passed it or stopped
        // short of it in a frame.
        while (Vector3.Distance(rigidbody2D.transform.position, WarningArea.transform.position) > 0.1f
            && Vector2.Dot(rigidbody2D.velocity, WarningArea.transform.position - rigidbody2D.transform.position) > 0)
        {
            yield return null;
        }

        // The bomb is snapped onto the marker so the blast circle is centred exactly where the
        // warning was shown.
        rigidbody2D.transform.position = WarningArea.transform.position;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.GetComponent<Animator>().SetBool(_AnimationExplosion, true);
        // 爆炸前延遲
        yield return new WaitForSeconds(0.98f);

        rigidbody2D.GetComponent<Animator>().SetBool(_AnimationExplosion, false);
        // After the 0.98 s delay, a player within 1.5 units of the marker loses one HP, at most
        // once per blast.
        foreach (Collider2D hitCollider in Physics2D.OverlapCircleAll(rigidbody2D.transform.position, 1.5f))
        {
            // 判斷圓圈內的物件為玩家
            if (hitCollider.CompareTag(_Player))
            {
                PlayerManager.PlayerManager.Instance.HP--;
                break;
            }
        }
        rigidbody2D.gameObject.SetActive(false);
        WarningArea.gameObject.SetActive(false);

        // Clearing these references and _IsBullet lets the next launch store fresh references and
        // lets CheckBullet start the next detonation.
        _UsingRigidbody2D = null;
        _UsingWarningArea = null;
        _IsBullet = false;
    }

    #region 處理被投骰子攻擊的判斷

    // 判斷受到攻擊的值
    private async void CheckAttacked(Collider2D other)
    {
        if (other.CompareTag(_Dice) && _ISAttacked == false && other.isTrigger == true)
            await AttackedInterval(300, other);
    }
    private async Task AttackedInterval(int millisecondsDelay, Collider2D other)
    {
        _ISAttacked = true;
        // This parses damage the same way as in the other enemies. For example, a '6' at index 5
        // takes _HP from 20 to 14.
        _HP -= int.Parse(other.name[5].ToString());
        await Task.Delay(millisecondsDelay);
        _ISAttacked = false;
    }

    #endregion



    #region 動畫事件
    private void AnimationEventNormalAttack()
    {
        foreach (Collider2D hitCollider in Physics2D.OverlapCircleAll(transform.position, 1.5f))
        {
            // 判斷圓圈內的物件為玩家
            if (hitCollider.CompareTag(_Player))
            {
                // The melee swing costs 2 HP within 1.5 units of the boss. The effect is placed up
                // to 1 unit along the player's horizontal direction (the normalized x lies between
                // -1 and 1) and 1 unit down.
                PlayerManager.PlayerManager.Instance.HP -= 2;
                break;
            }
        }
        _SpecialEffects[0].gameObject.transform.position = transform.position + new Vector3(_PursuitVector.normalized.x, -1f);
        StartCoroutine(EffectSetFalse(_SpecialEffects[0]));

    }

    private void AnimationEventBulletAttack()
    {
        foreach (GameObject Object in _List_WarningArea)
        {
            if (Object.activeSelf == false)
            {
                // The marker sits 0.5 below the player's position at the moment of launch, which
                // is the same point the bomb is aimed at below.
                Object.transform.position = _PlayerTransform.position + new Vector3(0f, -0.5f, 0f);
                _UsingWarningArea = Object;
                Object.SetActive(true);
                break;
            }
        }

        foreach (Rigidbody2D Object in _List_Bomb)
        {
            if (Object.gameObject.activeSelf == false)
            {
                Object.transform.position = transform.position + new Vector3(_PursuitVector.normalized.x * 0.45f, 0.2f);
                _UsingRigidbody2D = Object;
                Object.gameObject.SetActive(true);

                // The velocity is computed after the bomb is moved to its spawn point, 0.45·x
                // ahead and 0.2 up, so the bomb travels from there straight at the marker at 6
                // units per second.
                Object.velocity = (_PlayerTransform.position + new Vector3(0f, -0.5f, 0f) - Object.transform.position).normalized * 6f;
                break;
            }
        }

        if (_PursuitVector.x < 0)
        {
            _SpecialEffects[1].transform.rotation = _FlipRight;
        }
        else
        {
            _SpecialEffects[1].transform.rotation = Quaternion.identity;
        }

        // The launch effect is flipped to face the player and placed up to 1.5 units ahead of the
        // boss.
        _SpecialEffects[1].gameObject.transform.position = transform.position + new Vector3(_PursuitVector.normalized.x * 1.5f, 0f);
        StartCoroutine(EffectSetFalse(_SpecialEffects[1]));
    }

    private void AnimationEventImpactCheck()
    {
        foreach (Collider2D hitCollider in Physics2D.OverlapCircleAll(transform.position, 1.5f))
        {
            // 判斷圓圈內的物件為玩家
            if (hitCollider.CompareTag(_Player))
            {
                // Each call costs one HP to a player within 1.5 units of the boss's current
                // position.
                PlayerManager.PlayerManager.Instance.HP--;
                break;
            }
        }
    }

    private void AnimationEventDeath()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region 擴充功能的協程


    #region 動畫特效
    // 進場特效
    private IEnumerator EnemyAppear()
    {
        // 關閉碰撞判定
        CapsuleCollider2D capsuleCollider2DWeapon = transform.GetChild(0).GetComponent<CapsuleCollider2D>();
        capsuleCollider2DWeapon.enabled = false;
        CapsuleCollider2D capsuleCollider2D = GetComponent<CapsuleCollider2D>();
        capsuleCollider2D.enabled = false;

        // _IsDead doubles as a lock here and is cleared again at the end of the fade, which lets
        // ChasingPlayer begin.
        _IsDead = true;

        var timer = 0f;
        var duration = 1.5f;
        Color startColor = _EnemySpriteRenderer.color;

        // 預設為不可見
        _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);

        while (timer < duration)
        {
            // Same timing as the other fades: 1.5 s for duration 1.5.
            timer += Time.deltaTime;
            float alpha = Mathf.SmoothStep(0f, 1f, timer / duration);

            _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);

            yield return null;
        }

        // 碰撞判定管理
        capsuleCollider2DWeapon.enabled = true;
        capsuleCollider2D.enabled = true;

        _EnemySpriteRenderer.color = startColor;

        _IsDead = false;
    }


    // 普通攻擊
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

        // 攻擊動畫1
        _IsAttack = true;
        // Movement stops for the 0.98 s swing. Once _IsAttack is released, another swing can start
        // at once if the player is still in range.
        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack_1, true);
        // 等攻擊動畫結束
        yield return new WaitForSeconds(0.98f);
        _EnemyAnimator.SetBool(_AnimationAttack_1, false);

        _IsAttack = false;
    }

    // 轟炸攻擊
    private IEnumerator Bombing()
    {
        _IsAttack = true;

        if (_PursuitVector.x < 0)
        {
            transform.rotation = _FlipRight;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }

        _EnemyRigidbody2D.velocity = Vector2.zero;
        _EnemyAnimator.SetBool(_AnimationAttack_2, true);
        yield return new WaitForSeconds(0.95f);
        // 解放行動
        _IsAttack = false;
        _EnemyAnimator.SetBool(_AnimationAttack_2, false);
        // 技能的冷卻時間
        yield return new WaitForSeconds(4.95f);
        _EnemyCoroutine = null;
    }
    #endregion

    // 撞擊攻擊
    private IEnumerator Impact()
    {
        // 座標朝向
        _IsAttack = true;
        if (_PursuitVector.x < 0)
        {
            transform.rotation = _FlipRight;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }
        _EnemyAnimator.SetBool(_AnimationAttack_2, true);
        yield return new WaitForSeconds(0.2f);
        // Each dash reads the current _PursuitVector, which ChasingPlayer updates every frame, and
        // moves at 10 units/s for 0.78 s, about 7.8 units if nothing blocks it.
        _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 10f;
        yield return new WaitForSeconds(0.78f);
        _EnemyAnimator.SetBool(_AnimationAttack_2, false);
        _EnemyRigidbody2D.velocity = Vector2.zero;

        // 攻擊判定的時間
        yield return new WaitForSeconds(0.5f);

        // 座標朝向
        if (_PursuitVector.x < 0)
        {
            transform.rotation = _FlipRight;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }

        _EnemyAnimator.SetBool(_AnimationAttack_2, true);
        yield return new WaitForSeconds(0.2f);
        _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 10f;
        yield return new WaitForSeconds(0.78f);
        _EnemyAnimator.SetBool(_AnimationAttack_2, false);
        _EnemyRigidbody2D.velocity = Vector2.zero;


        // 攻擊判定的時間
        yield return new WaitForSeconds(0.5f);

        // 座標朝向
        if (_PursuitVector.x < 0)
        {
            transform.rotation = _FlipRight;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }

        _EnemyAnimator.SetBool(_AnimationAttack_2, true);
        yield return new WaitForSeconds(0.2f);
        _EnemyRigidbody2D.velocity = _PursuitVector.normalized * 10f;
        yield return new WaitForSeconds(0.78f);
        _EnemyAnimator.SetBool(_AnimationAttack_2, false);
        _EnemyRigidbody2D.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.5f);


        // 解放行動
        _IsAttack = false;
        yield return new WaitForSeconds(9.8f);
        _EnemyCoroutine = null;
    }

    private IEnumerator EffectSetFalse(Animator animator)
    {
        // The effect is shown for 0.98 s and then hidden, ready to be reused by the next event.
        animator.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.98f);
        animator.gameObject.SetActive(false);
    }


    #endregion
}
