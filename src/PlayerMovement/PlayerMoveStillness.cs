/*
 * Stops the player: velocity becomes zero whatever Speed is, the IsMove flag is set false, and the
 * current facing is kept.
 */
using PlayerManager;
using UnityEngine;
namespace PlayerMovement
{
    public struct PlayerMoveStillness : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed,Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = Vector2.zero;
            //Animator Set
            PlayerAnimator.SetBool(_IsMove, false);

        }

    }
}
