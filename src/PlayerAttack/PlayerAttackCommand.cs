/*
 * Two attack commands fired by the player. The normal attack launches the last dice in the
 * player's list. The skill attack launches that dice along with two clones aimed 30 degrees to
 * either side. Both keep PlayerManager.IsAttack set for 300 ms, which blocks another shot, and the
 * skill also holds IsReleaseSkills for that time. Launched dice go into
 * BackGroundManager.LaunchedDice and clones into CopiedObject for that manager's per-frame
 * collision checks.
 */
using PlayerManager;
using System.Threading.Tasks;
using UnityEngine;

namespace PlayerAttack
{
    public struct PlayerNormalAttack : IAttackCommand
    {
        static string _AudioName_Shoot = "AudioClips/Shooting";
        /// <summary>
        /// The method is async void, so the caller continues at once; the flag is cleared only
        /// after the 300 ms delay.
        /// </summary>
        public async void PlayerAttackExecute(Animator PlayerAnimator)
        {
            PlayerManager.PlayerManager.Instance.IsAttack = true;
            await AttackInterval(300);
            PlayerManager.PlayerManager.Instance.IsAttack = false;

        }

        async static Task AttackInterval(int millisecondsDelay) 
        {
            // Link_Dice.Last is null when the list is empty, so this line needs the Count check
            // that Player_Attack makes before creating the command.
            Rigidbody2D dice = PlayerManager.PlayerManager.Instance.Link_Dice.Last.Value; // 获取最后一颗骰子
            BackGroundManager.BackGroundManager.Instance.LaunchedDice.Add(dice); // 如果这个值存在合集中，表示需要被碰撞体检测的活骰子
            dice.transform.position = PlayerManager.PlayerManager.Instance.PlayerTransform.position; // 赋予当前位置
            dice.gameObject.SetActive(true);// 激活骰子

            // Launch speed is 10 units per second toward the cursor, because MousePosition is
            // measured relative to the player.
            dice.velocity = PlayerManager.PlayerManager.Instance.MousePosition.normalized * 10; // 发射骰子
            // 播放音效
            BackGroundManager.BackGroundManager.Instance.Play(_AudioName_Shoot);

            // Only the list entry is dropped here; the Rigidbody2D stays alive and is still
            // tracked in LaunchedDice.
            PlayerManager.PlayerManager.Instance.Link_Dice.RemoveLast(); // 玩家应减少一颗骰子
            await Task.Delay(millisecondsDelay); // 0.3s间隔
        }
    }
    public struct PlayerSkillAttack : IAttackCommand
    {
        public async void PlayerAttackExecute(Animator PlayerAnimator)
        {
            PlayerManager.PlayerManager.Instance.IsAttack = true;
            PlayerManager.PlayerManager.Instance.IsReleaseSkills = true;
            await AttackInterval(300);
            PlayerManager.PlayerManager.Instance.IsAttack = false;
            PlayerManager.PlayerManager.Instance.IsReleaseSkills = false;
        }
        static string _AudioName_Shoot = "AudioClips/Shooting";
        async static Task AttackInterval(int millisecondsDelay)
        {
            Rigidbody2D dice = PlayerManager.PlayerManager.Instance.Link_Dice.Last.Value; // 获取最后一颗骰子
            // 播放音效
            BackGroundManager.BackGroundManager.Instance.Play(_AudioName_Shoot);

            // 克隆骰子
            Rigidbody2D diceCloneOne = GameObject.Instantiate(dice);
            diceCloneOne.transform.position = PlayerManager.PlayerManager.Instance.PlayerTransform.position;// 获取玩家的位置，但是这样射出来的骰子的Y的值会下移
            diceCloneOne.gameObject.SetActive(true);
            // Euler(0, 0, -30) turns the aim 30 degrees clockwise, so an aim of (1, 0) becomes
            // about (0.87, -0.5).
            diceCloneOne.velocity = ((Quaternion.Euler(0, 0, -30f) * PlayerManager.PlayerManager.Instance.MousePosition)).normalized  * 10; // 发射骰子
            BackGroundManager.BackGroundManager.Instance.CopiedObject.Add(diceCloneOne);// 将克隆对象添加进去



            dice.transform.position = PlayerManager.PlayerManager.Instance.PlayerTransform.position; // 赋予玩家当前位置;// 获取玩家的位置，但是这样射出来的骰子的Y的值会下移
            dice.gameObject.SetActive(true);
            dice.velocity = PlayerManager.PlayerManager.Instance.MousePosition.normalized * 10; // 发射骰子
            BackGroundManager.BackGroundManager.Instance.LaunchedDice.Add(dice); // 如果这个值存在合集中，表示需要被碰撞体检测的活骰子

            // 克隆一颗骰子
            diceCloneOne = GameObject.Instantiate(dice);
            diceCloneOne.transform.position = PlayerManager.PlayerManager.Instance.PlayerTransform.position;// 获取玩家的位置，但是这样射出来的骰子的Y的值会下移
            diceCloneOne.gameObject.SetActive(true);
            // +30 turns the aim counterclockwise, the mirror of the first clone.
            diceCloneOne.velocity = ((Quaternion.Euler(0, 0, 30f) * PlayerManager.PlayerManager.Instance.MousePosition).normalized ) * 10; // 发射骰子
            BackGroundManager.BackGroundManager.Instance.CopiedObject.Add(diceCloneOne);// 将克隆对象添加进去

            // Only the original dice is taken from Link_Dice; the two clones cost the player
            // nothing.
            PlayerManager.PlayerManager.Instance.Link_Dice.RemoveLast(); // 玩家应减少一颗骰子

            await Task.Delay(millisecondsDelay); // 0.3s间隔
        }
    }
}
