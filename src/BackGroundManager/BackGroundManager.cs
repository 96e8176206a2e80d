/*
 * Scene-wide service object that other scripts reach through a static instance set in Awake. Every
 * frame it copies SoundVolumn to its AudioSource and hands the two dice sets, filled by the
 * player's attack commands, to a fresh collision command that stops, removes or destroys the dice
 * that hit something. It also caches and plays sound clips by resource path, creates 25 G pickups
 * from a resource prefab at Start, and runs the out-and-back motion for dice spawned when a shot
 * hits an enemy.
 */
using PlayerManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace BackGroundManager
{
    public class BackGroundManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so callers that read Instance before this object's Awake has run get null.
        /// </summary>
        static BackGroundManager _Instance; // 单例对象
        public static BackGroundManager Instance // 提供外部访问接口，获取单例对象
        {
            get { return _Instance; }
        }



        PlayerControl _PlayerAction;

        // 碰撞检测指令接口
        ICollisionCommand _BackGroundCollisionCommand;


        [HideInInspector]
        public HashSet<Rigidbody2D> LaunchedDice = new HashSet<Rigidbody2D>(); // 存放玩家发射的骰子

        [HideInInspector]
        public HashSet<Rigidbody2D> CopiedObject = new HashSet<Rigidbody2D>(); // 存放玩家发射的克隆骰子

        [HideInInspector]
        public float SoundVolumn = 1f;

        AudioSource _audioSource;

        // 字典记录音效资源
        Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();

        // 场景中生成的G道具
        [HideInInspector]
        public HashSet<GameObject> G = new HashSet<GameObject>() ;



        private void Awake()
        {
            InitializeComponents();
        }
        private void Start()
        {
            for(int i=0;i<25;i++) 
            {
                // Each G is a separate copy of the loaded prefab and starts at the prefab's own
                // position.
                G.Add(Instantiate((GameObject)Resources.Load("DicePrefab/G")));
            }
        }

        private void Update()
        {
            _audioSource.volume = SoundVolumn;
            // The factory returns a new struct on every call, so no collision state carries over
            // between frames.
            _BackGroundCollisionCommand = CommandFactory.CreateCollisionCommand();// 创建碰撞选项
            _BackGroundCollisionCommand?.WallCollisionDetection(LaunchedDice, CopiedObject); // 执行碰撞
        }

         /// <summary>
         /// 播放音效
         /// </summary>
         /// <param name="audioName">音效名称</param>
        public void Play(string audioName)
        {
            // 首先看该音效是否已经加载过
            if (_audioClips.ContainsKey(audioName))
            {
                _audioSource.PlayOneShot(_audioClips[audioName]);
            }
            else
            {
                // On the first request for a name, the clip is loaded from Resources by that path
                // and cached, so later calls with the same name skip the load.
                _audioClips.Add(audioName, Resources.Load<AudioClip>(audioName));
                _audioSource.PlayOneShot(_audioClips[audioName]);
            }
        }

        /// <summary>
        /// 初始化组件与自身引用
        /// </summary>
        void InitializeComponents()
        {
            _PlayerAction = new PlayerControl();// 启用玩家键控操作动作实例
            _PlayerAction.Player.Enable();// 启用玩家键位操作
            _audioSource = GetComponent<AudioSource>();
            _Instance = this;//Awake()生命周期方法触发时，将自身赋值给单例

        }
        public void StartDiceAnimation(Transform moveObject, Vector3 startPoint, Vector3 endPoint, float speed)
        {
            // The coroutine runs on this manager, so it keeps going after the caller's own object
            // is gone, and it stops if this object is disabled or destroyed.
            StartCoroutine(DiceAnimation(moveObject, startPoint, endPoint, speed));
        }

        /// <summary>
        /// Moves the object from startPoint to endPoint and then back again. Each leg lasts
        /// distance / speed seconds: a 2-unit leg at speed 8 takes 0.25 s.
        /// </summary>
        IEnumerator DiceAnimation(Transform moveObject, Vector3 startPoint, Vector3 endPoint, float speed)
        {
            bool IsChange = false;
            while (true)
            {
                // The distance is measured from the object's current position, so the return leg
                // is timed from wherever the first leg stopped.
                float distance = Vector3.Distance(moveObject.position, endPoint);
                float duration = distance / speed;
                float time = 0f;

                while (time < duration)
                {
                    moveObject.position = Vector3.Lerp(startPoint, endPoint, time / duration);
                    time += Time.deltaTime;
                    yield return null;
                }

                // IsChange is set after the first leg, so the loop breaks after the second pass,
                // giving exactly two legs.
                if (IsChange)
                {
                    break;
                }
                IsChange = true;

                // 交换起点和终点，进行后续移动
                Vector3 temp = startPoint;
                startPoint = endPoint;
                endPoint = temp;
            }
        }


    }

}
