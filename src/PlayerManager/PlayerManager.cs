/*
 * Player controller and shared player state, reached through a static instance set in Awake. Awake
 * loads one inactive template per dice face into Dic_Dice and fills Link_Dice with ten inactive
 * random dice. Update aims the weapon at the cursor, starts attack commands, runs the timed G
 * skill and checks HP, while FixedUpdate turns movement input into a command. Collisions return
 * picked-up dice to Link_Dice and add picked-up G items to RemainingSkillCount. The attack
 * commands and the background collision code read and write the public fields here.
 */
using BackGroundManager;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;

namespace PlayerManager
{
    public class PlayerManager : MonoBehaviour
    {
        static PlayerManager _Instance;
        public static PlayerManager Instance // 单例实例属性
        {
            get
            {
                return _Instance;
            }
        }


        [HideInInspector]
        public Transform PlayerTransform; // 玩家自身的变换信息
        [HideInInspector]
        public int HP = 10;// 玩家生命值
        PlayerControl PlayerAction;// 玩家键位操作对象
        Vector2 _PlayerMovement;// 玩家移动方向
        IMoveCommand _PlayerMoveCommand;// 移动指令接口对象
        Animator _PlayerAnimator;// 玩家动画器
        Rigidbody2D _PlayerRigidbody2D;// 玩家身体
        CapsuleCollider2D _PlayerCapsuleCollider2D;// 玩家胶囊碰撞体
        bool _ClickedMouseLeft;// 按下左键
        bool _ClickedKeyG;// 按下G键
        [HideInInspector]
        public bool IsAttack;// 是否在攻击
        [HideInInspector]
        public bool IsSkillCooldown;// 是否处于技能冷却
        [HideInInspector]
        public bool IsReleaseSkills;// 是否在释放技能攻击
        [HideInInspector]
        public bool CanFire = true; // 玩家是否能够开火
        public int Speed = 5;// 玩家移动速度
        /// <summary>
        /// Dice are fired from the end and picked-up dice are added at the front, so returned dice
        /// are fired only after the ones already held.
        /// </summary>
        public LinkedList<Rigidbody2D> Link_Dice = new LinkedList<Rigidbody2D>(); // 玩家持有的骰子，最后一颗为下一次发射的骰子
        /// <summary>
        /// Keys run from "1" to "6"; these inactive templates are copied when a dice hits an enemy.
        /// </summary>
        public Dictionary<string, Rigidbody2D> Dic_Dice = new Dictionary<string, Rigidbody2D>(); // 按点数记录已加载的骰子资源
        public int RemainingSkillCount;// 玩家G技能剩余数量
        IAttackCommand _PlayerAttackCommand; // 玩家攻击指令接口
        Transform _PlayerWeapon; // 武器对象
        Camera _MainCamera;// 主相机
        [HideInInspector]
        public Vector2 MousePosition;// 鼠标位置
        /// <summary>
        /// This field is static, so every PlayerManager shares it; each G use switches it to
        /// SkillAttack for 5 s.
        /// </summary>
        static string _AttackMode = "NormalAttack";// 默认为普通攻击状态
        static string _NormalAttack = "NormalAttack";// 攻击模式
        static string _SkillAttack = "SkillAttack";// 攻击模式
        /// <summary>
        /// Holds the source for the running skill timer, and is null when no timer is running.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;// 技能计时取消

        // 音效资源路径
        private static string _AudioName_Skill_G = "AudioClips/UsingSkill(G)";
        private static string _AudioName_PickUp = "AudioClips/Click";
        private static string _AudioName_NoBullets = "AudioClips/NoBullets";




        private void Awake()
        {
            InitializeComponents();
            InitializationParameters();

        }

        private void Start()
        {

        }

        private void Update()
        {
            // Attack input is read in Update so that WasPressedThisFrame sees the presses of every
            // rendered frame.
            Player_Attack();
            CheckHP();
        }
        private void FixedUpdate()
        {
            Player_Move();
            Debug.Log("HP剩余:"+HP.ToString());
        }
        private void OnCollisionEnter2D(Collision2D other)
        {
            PickUpDice(other);//捡起骰子行为
            PickUpG(other);// 捡起技能道具
        }

        /// <summary>
        /// 初始化各种组件
        /// </summary>
        void InitializeComponents()
        {
            PlayerAction = new PlayerControl();// 启用玩家键控操作动作实例
            PlayerAction.Player.Enable();// 启用玩家键位操作
            _PlayerAnimator = GetComponent<Animator>();// 获取动画器
            PlayerTransform = GetComponent<Transform>();// 获取玩家位置
            _PlayerRigidbody2D = GetComponent<Rigidbody2D>();// 获取玩家刚体属性
            _PlayerCapsuleCollider2D = GetComponent<CapsuleCollider2D>();// 获取玩家碰撞体属性
            // This is the second child, and it throws if the player has fewer than two children.
            _PlayerWeapon = transform.GetChild(1);// 获取玩家的武器
            _MainCamera = Camera.main;// 获取相机
            _Instance = this;//Awake()生命周期方法触发时，将玩家自身赋值给单例
        }

        /// <summary>
        /// 玩家的初始化设置
        /// </summary>
        void InitializationParameters()
        {
            // 加载各种骰子资源
            for (int i = 1; i <= 6; i++)
            {
                string index = i.ToString();

                Rigidbody2D dice = Instantiate(Resources.Load<Rigidbody2D>($"DicePrefab/Dice_{index}"));

                dice.gameObject.SetActive(false);

                Dic_Dice.Add(index, dice);
            }

            // 初始化骰子数量
            for (int i = 0; i < 10; i++)
            {
                // Range(1, 600) gives 1 to 599, and mod 6 reduces that to 0 to 5. For example, 599
                // % 6 = 5, and 6 % 6 = 0, which becomes "6" below. Across 1 to 599, faces 1 to 5
                // each occur 100 times and face 6 occurs 99 times.
                string RandomNumber = (UnityEngine.Random.Range(1, 600) % 6).ToString();// 随机生成一个0~5的数字

                if (RandomNumber.Equals("0")) // 如果随机到0则默认为6
                {
                    RandomNumber = "6";
                }

                // Each held dice is its own copy of the prefab, separate from the templates in
                // Dic_Dice.
                Rigidbody2D dice = Instantiate(Resources.Load<Rigidbody2D>($"DicePrefab/Dice_{RandomNumber}"));

                dice.gameObject.SetActive(false); // 设置为隐藏，后续用了再激活

                Link_Dice.AddLast(dice);
            }

        }
        
        /// <summary>
        /// 玩家移动功能实现
        /// </summary>
        void Player_Move()
        {

            _PlayerMovement = PlayerAction.Player.Movement.ReadValue<Vector2>(); // 使用新输入系统读取移动方法

            _PlayerMoveCommand = CommandFactory.Create_PlayerMovement(_PlayerMovement); // 创建移动指令的实例

            _PlayerMoveCommand?.PlayerMoveExecute(_PlayerRigidbody2D, Speed, _PlayerAnimator); // 移动执行

        }

        /// <summary>
        /// 玩家攻击功能实现
        /// </summary>
        async void Player_Attack()
        {
            // 获取鼠标位置信息
            MousePosition = _MainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - transform.position;

            // 旋转武器朝向攻击方向
            RotateWeapon(MousePosition);

            if (CanFire)// 玩家是否可开火
            {

                _ClickedMouseLeft = PlayerAction.Player.Attack.WasPressedThisFrame();// 获取玩家是否按下鼠标左键
                _ClickedKeyG = PlayerAction.Player.Skill.WasPressedThisFrame();// 获取玩家是否按下G键

                if (!IsAttack && _ClickedMouseLeft)// 开火功能
                {
                    if (Link_Dice.Count == 0)
                    {
                        Debug.Log("玩家无子弹");
                        // 玩家无子弹
                        BackGroundManager.BackGroundManager.Instance.Play(_AudioName_NoBullets);
                        // Returning here also skips the G check for this frame.
                        return;
                    }

                    _PlayerAttackCommand = CommandFactory.Create_PlayerAttack(_AttackMode); // 创建攻击指令的实例

                    // The attack command sets IsAttack at once and clears it 300 ms later, so
                    // later clicks in that window are ignored.
                    _PlayerAttackCommand?.PlayerAttackExecute(_PlayerAnimator);// 攻击执行

                }

                if (!IsSkillCooldown && RemainingSkillCount > 0 && _ClickedKeyG) // 如果玩家不处于技能冷却并且还有技能值并且按下G键
                {
                    RemainingSkillCount--;// 剩余技能值减少
                    // Cancelling ends the old timer's wait without restoring NormalAttack, so the
                    // mode stays SkillAttack and a fresh 5 s window starts.
                    if (_cancellationTokenSource != null) // 先取消之前的技能计时
                    {
                        _cancellationTokenSource.Cancel();
                        _cancellationTokenSource=null;
                    }

                    _cancellationTokenSource = new CancellationTokenSource();
                    // The await only delays the rest of this call, and Update keeps running every
                    // frame in the meantime.
                    await AttackInterval(5000, _cancellationTokenSource.Token);
                }

            }

        }

        async Task AttackInterval(int millisecondsDelay,CancellationToken cancellationToken) 
        {
            try
            {
                // The next Create_PlayerAttack call reads this mode, so shots fired in the window
                // use the skill attack.
                _AttackMode = _SkillAttack; // 释放技能

                BackGroundManager.BackGroundManager.Instance.Play(_AudioName_Skill_G);

                await Task.Delay(millisecondsDelay,cancellationToken); // 技能持续时间

                // This catches a cancel that arrives after the delay finishes but before this line
                // runs, so that late cancel still leaves the mode unchanged.
                cancellationToken.ThrowIfCancellationRequested();// 观察是否收到取消请求

                _AttackMode = _NormalAttack; // 改为默认状态
                // Clearing the source marks that no timer is running, so the next G press has
                // nothing to cancel.
                _cancellationTokenSource = null;
            }
            catch (System.OperationCanceledException)
            {
                // 捕获任务取消异常
                return;
            }
        }



        /// <summary>
        /// 捡起骰子功能实现
        /// </summary>
        /// <param name="other">碰撞体信息</param>
        void PickUpDice(Collision2D other)
        {

            if (other.gameObject.CompareTag("Dice"))
            {

                // As a trigger, the dice flies without physical collisions until a wall hit makes
                // it solid again.
                other.collider.isTrigger = true; // 设置成触发器

                other.gameObject.SetActive(false); //隐藏骰子
                // 播放捡起音效
                BackGroundManager.BackGroundManager.Instance.Play(_AudioName_PickUp);

                // Adding at the front means the dice is fired after every dice already held.
                Link_Dice.AddFirst(other.rigidbody); // 将骰子对象的刚体信息添加进入链表
            }
        }
        
        /// <summary>
        /// 捡起技能功能实现
        /// </summary>
        /// <param name="other">碰撞体信息</param>
        void PickUpG(Collision2D other)
        {
            // Skill uses are capped at 5; once at the cap, a touched G stays in the scene and is
            // not counted.
            if(other.gameObject.CompareTag("G")&& RemainingSkillCount<5)// 如果碰到G
            {
                // 播放捡起G的音效
                BackGroundManager.BackGroundManager.Instance.Play(_AudioName_PickUp);

                other.gameObject.SetActive(false); // 设置为隐藏

                RemainingSkillCount++; // 剩余技能+1
            }
            
        }

        /// <summary>
        /// 检查玩家HP
        /// </summary>
        void CheckHP()
        {
            if (HP <= 0)
            {
                _PlayerAnimator.SetTrigger("Death"); // 触发玩家死亡动画
                _PlayerRigidbody2D.velocity = Vector2.zero; // 控制刚体保持不动
                // Disabling the component stops Update and FixedUpdate, so input handling and the
                // HP check end after death.
                this.enabled = false;
            }
        }

        /// <summary>
        /// 武器根据方向旋转
        /// </summary>
        /// <param name="MousePosition">鼠标相对玩家的位置</param>
        void RotateWeapon(Vector2 MousePosition)
        {
            MousePosition = MousePosition.normalized;// 获取方向单位向量
            // Atan2 gives the angle from the +x axis, so a cursor straight above the player gives
            // 90 degrees.
            float angle = Mathf.Atan2(MousePosition.y, MousePosition.x) * Mathf.Rad2Deg; // 计算角度
            _PlayerWeapon.rotation = Quaternion.Euler(0f, 0f, angle);// 旋转武器朝向
        }

    }
}
