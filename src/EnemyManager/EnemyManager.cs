/*
 * Registers enemies by name, together with their Animator, in static dictionaries. The registering
 * component is exposed through a static instance that is set in Awake.
 */
using BackGroundManager;
using System.Collections.Generic;
using UnityEngine;

namespace EnemyManager
{
    public class EnemyManager : MonoBehaviour
    {
        static EnemyManager _Instance; // 单例对象
        public static EnemyManager Instance // 提供外部访问接口，获取单例对象
        {
            get { return _Instance; }
        }

        /// <summary>
        /// These dictionaries are static, so all EnemyManager components share the same entries and
        /// the entries outlive any one component.
        /// </summary>
        static Dictionary<string, GameObject> _EnemyCollection = new Dictionary<string, GameObject>();// 敌人集合
        static Dictionary<GameObject,Animator> _EnemyAnimatorCollection = new Dictionary<GameObject,Animator>();// 敌人动画器集合
        void Awake()
        {
            InitializeComponents();
        }

        void Update()
        {
            
        }

        /// <summary>
        /// 初始化自身引用
        /// </summary>
        void InitializeComponents()
        {
            _Instance = this;//Awake()生命周期方法触发时，将自身赋值给单例
        }

        public void Add_Enemy(string EnemyName,GameObject Enemy)
        {
            // Dictionary.Add throws ArgumentException on a repeated name, and in that case nothing
            // is stored. The next line throws the same way on a repeated GameObject, after the
            // name entry has already been added.
            _EnemyCollection.Add(EnemyName, Enemy);
            _EnemyAnimatorCollection.Add(Enemy, Enemy.GetComponent<Animator>());
        }


    }
}
