/*
 * Checks every tracked dice for nearby colliders tagged Wall or Enemy, once per frame. A launched
 * dice that reaches a wall stops, becomes solid again so the player can pick it up by touching it,
 * and leaves its set. A launched dice that hits an enemy is destroyed and replaced by a new dice
 * with a random face, which bounces up and back down. Clones are destroyed on either kind of hit.
 * Dice that touch nothing with those tags stay in their set for the next frame.
 */
using PlayerManager;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BackGroundManager
{
    public struct BackGroundWallCollision : ICollisionCommand //特定碰撞指令
    {
        /// <summary>
        /// Bounce offset for a spawned dice: 2 units up, which at speed 8 takes 0.25 s each way.
        /// </summary>
        static Vector3 targetPositionDifference = new Vector3(0f, 2f); // 新骰子弹起的高度差

        public void WallCollisionDetection(HashSet<Rigidbody2D> LaunchedDice, HashSet<Rigidbody2D> CopiedObject)
        {
            if (LaunchedDice.Count != 0) // 如果存在活动骰子
            {
                // Looping over this snapshot lets the code remove entries from the set without
                // breaking the enumeration.
                List<Rigidbody2D> DiceList = LaunchedDice.ToList(); // 创建骰子链表，对其骰子迭代进行操作
                for (int index = 0; index < DiceList.Count; index++)
                {
                    // This returns every collider within 0.15 units of the dice centre, and the
                    // first Wall or Enemy in the array decides the outcome.
                    Collider2D[] StrikingObject = Physics2D.OverlapCircleAll(DiceList[index].transform.position, 0.15f); // 检测骰子与何物发生碰撞
                    if (StrikingObject.Length != 0) // 如果发生碰撞
                    {
                        foreach (Collider2D item in StrikingObject) // 观察碰撞体是什么，做出相应处理
                        {


                            if (item.CompareTag("Wall"))// 如果碰撞体为墙壁
                            {

                                DiceList[index].velocity = Vector2.zero;//静止移动
                                // A solid collider lets PlayerManager's OnCollisionEnter2D fire
                                // when the player touches the dice; pickup sets it back to a
                                // trigger.
                                DiceList[index].GetComponent<CircleCollider2D>().isTrigger = false; // 还原成骰子本体
                                LaunchedDice.Remove(DiceList[index]); // 移除目标骰子

                                // At most one hit is handled per dice per frame, and once the dice
                                // is out of the set the remaining colliders don't matter.
                                break;

                            }
                            else if (item.CompareTag("Enemy")) // 如果碰撞体为敌人
                            {
                                // The integer Range excludes its upper bound, giving "1" to "6",
                                // which are the keys of Dic_Dice.
                                string RandomDiceNumber = (Random.Range(1, 7)).ToString(); // 随机生成骰子编号
                                // The new dice is a copy of the inactive template, so the template
                                // stays in the dictionary for later hits.
                                Rigidbody2D CurrentDice = GameObject.Instantiate(PlayerManager.PlayerManager.Instance.Dic_Dice[RandomDiceNumber]); // 直接获取已经加载好的骰子资源
                                CurrentDice.transform.position = DiceList[index].transform.position;
                                CurrentDice.GetComponent<CircleCollider2D>().isTrigger = false; // 因为预制体关闭碰撞体，所以打开碰撞体
                                // The template is inactive, so its copy starts inactive and has to
                                // be switched on.
                                CurrentDice.gameObject.SetActive(true);

                                BackGroundManager.Instance.StartDiceAnimation(CurrentDice.transform, CurrentDice.transform.position, CurrentDice.transform.position + targetPositionDifference, 8f);

                                GameObject.Destroy(DiceList[index].gameObject); // 销毁打中敌人后的骰子
                                LaunchedDice.Remove(DiceList[index]); // 移除目标骰子

                                break;
                            }
                        }
                    }

                }
            }

            if (CopiedObject.Count != 0) // 如果存在克隆碰撞体骰子
            {
                List<Rigidbody2D> DiceList = CopiedObject.ToList(); // 创建骰子链表，对其骰子迭代进行操作
                for (int index = 0; index < DiceList.Count; index++)
                {
                    Collider2D[] StrikingObject = Physics2D.OverlapCircleAll(DiceList[index].transform.position, 0.15f); // 检测骰子与何物发生碰撞
                    if (StrikingObject.Length != 0) // 如果发生碰撞
                    {

                        foreach (Collider2D item in StrikingObject) // 观察碰撞体是什么，做出相应处理
                        {
                                if (item.CompareTag("Wall"))// 如果碰撞体为墙壁
                                {
                                    DiceList[index].velocity = Vector2.zero;//静止移动
                                    // The dice is hidden at once because Destroy only takes effect
                                    // at the end of the frame.
                                    DiceList[index].gameObject.SetActive(false); // 隐藏骰子
                                    GameObject.Destroy(DiceList[index].gameObject); // 销毁骰子
                                    CopiedObject.Remove(DiceList[index]); // 移除目标骰子
                                    break;

                                }
                                else if (item.CompareTag("Enemy")) // 如果碰撞体为敌人
                                {
                                    DiceList[index].velocity = Vector2.zero;//静止移动
                                    DiceList[index].gameObject.SetActive(false); // 隐藏骰子
                                    GameObject.Destroy(DiceList[index].gameObject); // 销毁骰子
                                    CopiedObject.Remove(DiceList[index]); // 移除目标骰子  
                                    break;
                                }
                        }

                    }
                }
            }

        }

    }
}
