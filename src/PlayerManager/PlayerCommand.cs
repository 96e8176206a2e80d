/*
 * Command interfaces that the player's movement and attack structs implement; PlayerManager calls
 * them on the objects its CommandFactory returns.
 */
using PlayerManager;
using UnityEngine;

// 玩家指令接口
namespace PlayerManager
{
    // 移动指令接口
    public interface IMoveCommand
    {
        void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator);
    }

    // 攻击指令接口
    public interface IAttackCommand
    {
        void PlayerAttackExecute(Animator PlayerAnimator);
    }

}
