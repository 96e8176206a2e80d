/*
 * Drives the player up and to the right, sets the IsMove flag and restores identity rotation so
 * the body faces right.
 */
using PlayerManager;
using UnityEngine;
namespace PlayerMovement
{
    public class PlayerMoveTopRight : IMoveCommand
    {

        private static string _IsMove = "IsMove";
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            // Vector2.one is (1, 1), so Speed 2 gives (2, 2).
            PlayerRigidBody2D.velocity = Vector2.one * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            PlayerRigidBody2D.transform.localRotation = Quaternion.identity;
        }
    }
}
