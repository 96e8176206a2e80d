/*
 * Drives the player straight up at Speed and sets the IsMove flag; like moving down, it leaves the
 * current facing unchanged.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveUp : IMoveCommand
    {
        
        private static string _IsMove = "IsMove";
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = Vector2.up * Speed;

            PlayerAnimator.SetBool(_IsMove, true);
        }
    }
}
