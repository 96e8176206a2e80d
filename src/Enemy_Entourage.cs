/*
 * Runs a minion that fades in over 1.5 s and then chases the player at 3 units per second.
 * Touching the player costs one HP and freezes the minion for 1 s; touching a dice trigger stops
 * it and hides it after 0.5 s. _IsAttack starts true and is the single switch for both movement
 * and contact damage. EnemyAppear clears it, LoseHP sets it only for the cooldown, and Death sets
 * it for good, together with _IsDead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayerManager;
using UnityEngine;

public class Enemy_Entourage : MonoBehaviour
{
    // 敵人的尋跡向量
    private Vector3 _Direction;

    // 記錄玩家的座標
    private Transform _PlayerTransform;

    // 設定Tag
    private string _Player = "Player";
    private string _Dice = "Dice";

    #region boolean variable

    // 如果碰撞到玩家會做冷卻的判定

    private bool _IsAttack = true;

    // Set by Death, so the end of a contact cooldown does not wake a dying minion.
    private bool _IsDead;

    #endregion



    #region 自己身上的物件

    // 自己身上的RigidBody物件
    private Rigidbody2D _EnemyRigidbody2D;

    // 自己身上的SpriteRenderer物件
    private SpriteRenderer _EnemySpriteRenderer;


    #endregion

    private void Awake()
    {
        _EnemyRigidbody2D = GetComponent<Rigidbody2D>();
        _EnemySpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // 取得玩家物件的座標
        _PlayerTransform = PlayerManager.PlayerManager.Instance.PlayerTransform;


        StartCoroutine(EnemyAppear());
    }

    private void Update()
    {
        // 敵人自動尋跡
        _Direction = _PlayerTransform.position - transform.position;
        // Velocity is set only while _IsAttack is false, so whatever value LoseHP or Death zeroed
        // stays in place.
        if (_IsAttack == false)
            _EnemyRigidbody2D.velocity = _Direction.normalized * 3f;
    }

    private async void OnTriggerEnter2D(Collider2D other)
    {
        // Contact damage is checked first and needs _IsAttack to be false. This means no damage is
        // done during the fade-in, the cooldown or dying.
        if (other.CompareTag(_Player) && _IsAttack == false)
        {
            // OnTriggerEnter2D is async void, so it returns at the first await, and the rest of
            // LoseHP resumes after 1000 ms of real time.
            await LoseHP(1000);  // 1 second delay
        }
        else if (other.CompareTag(_Dice) && other.isTrigger == true)
            StartCoroutine(Death());
    }

    private async Task LoseHP(int millisecondsDelay)
    {
        _IsAttack = true;
        _EnemyRigidbody2D.velocity = Vector2.zero;
        PlayerManager.PlayerManager.Instance.HP--;
        await Task.Delay(millisecondsDelay);
        if (_IsDead == false)
            _IsAttack = false;
    }


    #region 動畫觸發的
    private IEnumerator EnemyAppear()
    {
        // 關閉碰撞判定
        CircleCollider2D circleCollider2DWeapon = transform.GetChild(0).GetComponent<CircleCollider2D>();
        circleCollider2DWeapon.enabled = false;
        CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
        circleCollider2D.enabled = false;

        // 預設為不可敵人
        var timer = 0f;
        var duration = 1.5f;
        Color startColor = _EnemySpriteRenderer.color;


        _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, 0f);

        while (timer < duration)
        {
            // The fade takes duration, 1.5 s.
            timer += Time.deltaTime;
            float alpha = Mathf.SmoothStep(0f, 1f, timer / duration);

            _EnemySpriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b, alpha);

            yield return null;
        }

        // 開啟碰撞判定
        circleCollider2DWeapon.enabled = true;
        circleCollider2D.enabled = true;

        _EnemySpriteRenderer.color = startColor;
        // Movement and contact damage are enabled only once the minion is fully visible and its
        // colliders are on.
        _IsAttack = false;
    }

    private IEnumerator Death()
    {
        _IsDead = true;
        _IsAttack = true;
        // The colliders stay on during the 0.5 s delay, so another dice trigger in that time
        // starts a second Death.
        _EnemyRigidbody2D.velocity = Vector2.zero;
        // 死亡動畫延遲
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
    #endregion
}
