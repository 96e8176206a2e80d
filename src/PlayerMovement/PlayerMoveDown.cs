/*
 * Drives the player straight down at Speed and sets the IsMove flag; rotation is not touched, so
 * the last facing stays.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveDown : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = Vector2.down * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
        }

    }
}
