/*
 * Drives the player right at Speed, sets the IsMove flag and clears any left-facing turn by
 * restoring identity rotation.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveRight : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = Vector2.right * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            PlayerRigidBody2D.transform.localRotation = Quaternion.identity;
        }


    }
}
