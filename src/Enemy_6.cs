/*
 * Runs an enemy that fades in over 1.5 s and then keeps up two endless loops: a strike that lands
 * under the player's position, and a wave of three minions every 5 s. Dice trigger hits lower _HP,
 * with a 300 ms cooldown between hits. Once _HP reaches zero, the Death trigger fires. An
 * animation event then calls AnimationEventDeath, which may drop an object from G and hides the
 * enemy along with its pooled strike objects. The Attack006 objects are pooled and reused by
 * EnemyNormalAttack, while minions are instantiated fresh for each wave.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayerManager;
using UnityEngine;

public class Enemy_6 : MonoBehaviour
{
    // 記錄玩家的座標
    private Transform _PlayerTransform;

    // 受傷的CD
    private bool _ISAttacked = false;

    // 設定與玩家的距離
    private Vector3 DistanceDeviation = new Vector3(0.8f, -1f, 0f);

    // 設定Tag及動畫變數
    private string _Player = "Player";
    private string _Dice = "Dice";
    private string _AnimationDeath = "Death";

    // 設定初始血量
    private int _HP = 6;

    // 骰子掉落的位移
    private static Vector3 targetPositionDifference = new Vector3(0f, 2f);

    #region Attack006
    // 做一個隨從清單來控制隨從
    private List<GameObject> _List_Attack = new List<GameObject>();

    #endregion

    #region Element

    // 自己身上的RigidBody物件
    private Rigidbody2D _EnemyRigidbody2D;
    // 自己身上的Animator物件
    private Animator _EnemyAnimator;
    // 自己身上的SpriteRenderer物件
    private SpriteRenderer _EnemySpriteRenderer;

    #endregion

    private void Awake()
    {
        _EnemyRigidbody2D = GetComponent<Rigidbody2D>();
        _EnemySpriteRenderer = GetComponent<SpriteRenderer>();
        _EnemyAnimator = GetComponent<Animator>();
    }

    private void Start()
    {
        // 取得玩家物件的座標
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;

        // 生成隨從
        for (int i = 0; i < 5; i++)
        {
            // The five strike objects are created once here. EnemyNormalAttack never instantiates
            // more; it only toggles these.
            _List_Attack.Add(Instantiate(Resources.Load("EnemyPrefab/Attack006") as GameObject));
        }
        // 進場的動畫特效
        StartCoroutine(EnemyAppear());
    }

    private void Update()
    {
        CheckHP();
    }

    // 當碰到物件時...
    private void OnTriggerEnter2D(Collider2D other) => CheckAttacked(other);

    private void CheckHP()
    {
        // This runs every frame while _HP is zero or below, so velocity is re-zeroed and the Death
        // trigger is set again each frame until AnimationEventDeath deactivates the object.
        if (_HP <= 0)
        {
            _EnemyRigidbody2D.velocity = Vector2.zero;
            _EnemyAnimator.SetTrigger(_AnimationDeath);
        }
    }

    #region 處理被投骰子攻擊的判斷

    // 判斷受到攻擊的值
    private async void CheckAttacked(Collider2D other)
    {
        // Only trigger colliders tagged Dice do damage, and any hit that arrives while _ISAttacked
        // is still true is ignored.
        if (other.CompareTag(_Dice) && _ISAttacked == false && other.isTrigger == true)
            await AttackedInterval(300, other);
    }
    private async Task AttackedInterval(int millisecondsDelay, Collider2D other)
    {
        _ISAttacked = true;
        // The damage is the digit at index 5 of the colliding object's name. For example, if that
        // character is '4', _HP drops from 6 to 2. A non-digit there makes int.Parse throw, and a
        // name shorter than six characters makes the index throw.
        _HP -= int.Parse(other.name[5].ToString());
        // Task.Delay counts real time, so the 300 ms cooldown is not affected by Time.timeScale.
        await Task.Delay(millisecondsDelay);
        _ISAttacked = false;
    }


    #endregion

    #region Animation Event

    // 死亡時的判定
    private void AnimationEventDeath()
    {
        // 1成機率生成骰子
        if (UnityEngine.Random.Range(0, 100) < 10f)
        {
            // 檢查骰子物件，如果沒被使用就生成在敵人的位置
            foreach (GameObject DiceObject in BackGroundManager.BackGroundManager.Instance.G)
            {
                // This is reached only when Random.Range(0, 100), an integer from 0 to 99, is
                // below 10, which is 10 of 100 outcomes. The first inactive object yielded by G is
                // reused; if every one is active, nothing is dropped.
                if (DiceObject.gameObject.activeSelf == false)
                {
                    DiceObject.transform.position = transform.position;
                    DiceObject.SetActive(true);
                    // The object is moved from the enemy's position to a point 2 units above it
                    // (targetPositionDifference).
                    BackGroundManager.BackGroundManager.Instance.StartDiceAnimation(DiceObject.transform, DiceObject.transform.position, DiceObject.transform.position + targetPositionDifference, 8f);
                    break;
                }
            }
        }

        // Hiding this object stops EnemyNormalAttack, so a strike effect still shown is hidden too.
        foreach (var Object in _List_Attack) Object.SetActive(false);
        // The minions from EnemyCreateEntourage are separate root objects, so they stay active
        // after this.
        gameObject.SetActive(false);
    }

    #endregion

    #region Animation Enemy and Unique Attack coroutine

    // 進場的動畫特效
    private IEnumerator EnemyAppear()
    {
        // 關閉碰撞判定
        CapsuleCollider2D capsuleCollider2DWeapon = transform.GetChild(0).GetComponent<CapsuleCollider2D>();
        // Both colliders stay off during the fade, so the enemy can neither be hit nor hurt
        // anything before it is fully visible.
        capsuleCollider2DWeapon.enabled = false;
        CapsuleCollider2D capsuleCollider2D = GetComponent<CapsuleCollider2D>();
        capsuleCollider2D.enabled = false;

        var timer = 0f;
        var duration = 1.5f;
        Color startColor = _EnemySpriteRenderer.color;

        // 預設色碼不可見
        _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);

        // Lerp動畫
        while (timer < duration)
        {
            // Timer counts seconds and is divided by duration once, so the fade runs for duration
            // (1.5 s).
            timer += Time.deltaTime;
            // SmoothStep eases the fade. For example, at timer 0.75 the input is 0.5 and alpha is
            // 0.5. Once timer passes 1.5, the input exceeds 1 and alpha clamps to 1.
            float alpha = Mathf.SmoothStep(0f, 1f, timer / duration);

            _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);

            yield return null;
        }

        // 開啟碰撞判定
        capsuleCollider2DWeapon.enabled = true;
        capsuleCollider2D.enabled = true;

        // 物件原本的色碼
        _EnemySpriteRenderer.color = startColor;

        // 開啟協程讓敵人持續攻擊
        StartCoroutine(EnemyNormalAttack());
        // Both attack loops start only after the fade has finished and the colliders are back on.
        StartCoroutine(EnemyCreateEntourage());
    }

    // 平時呼叫協程
    private IEnumerator EnemyNormalAttack()
    {
        while (true)
        {
            // Each pass uses the first inactive strike object. That object is hidden again before
            // the break, so the same one is normally reused. One cycle lasts 0.6 + 0.38 + 2 = 2.98
            // s.
            foreach (var Object in _List_Attack)
            {
                // 只有_List_Attack物件沒使用過才去執行特效，再把物件丟到5個一組來實現對象池
                if (Object.activeSelf == false)
                {
                    // The position is taken once, 0.4 below the player. The strike does not
                    // follow, so a player who moves more than 0.5 away within the 0.6 s delay is
                    // not hit.
                    Object.transform.position = _PlayerTransform.position + new Vector3(0f, -0.4f, 0f);
                    Object.SetActive(true);
                    // 特效撞擊的延遲
                    yield return new WaitForSeconds(0.6f);

                    // 如果圓圈內的物件為玩家，物件就去執行玩家的功能
                    foreach (Collider2D hitCollider in Physics2D.OverlapCircleAll(Object.transform.position, 0.5f))
                    {
                        // 判斷圓圈內的物件為玩家
                        if (hitCollider.CompareTag(_Player))
                        {
                            // The break limits each strike to one HP, even when several
                            // overlapping colliders are tagged Player.
                            PlayerManager.PlayerManager.Instance.HP--;
                            break;
                        }
                    }

                    // 特效動畫播放時間
                    yield return new WaitForSeconds(0.38f);
                    Object.SetActive(false);
                    break;
                }
            }
            // 延遲幾秒再重新調用協 等於物件與物件的時間延遲
            yield return new WaitForSeconds(2f);
        }
    }

    // 生成隨從
    private IEnumerator EnemyCreateEntourage()
    {
        while (true)
        {
            // i runs over -1, 0 and 1, so each wave places three minions 1 unit below the enemy at
            // x offsets of -0.8, 0 and 0.8.
            for (int i = -1; i < 2; i++)
            {
                Rigidbody2D rigidbody2D_Entourage = Instantiate(Resources.Load("EnemyPrefab/Entourage") as GameObject).GetComponent<Rigidbody2D>();
                rigidbody2D_Entourage.transform.position = transform.position + new Vector3(DistanceDeviation.x * i, DistanceDeviation.y, 0f);
                rigidbody2D_Entourage.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(5f);
        }
    }
    #endregion
}
