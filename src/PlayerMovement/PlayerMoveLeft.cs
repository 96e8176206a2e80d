/*
 * Drives the player left at Speed, sets the IsMove flag and turns the body to face left.
 */
using UnityEngine;
using PlayerManager;

namespace PlayerMovement
{
    public struct PlayerMoveLeft : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        private static Quaternion _PlayerFacingLeft = Quaternion.Euler(new Vector3(0, 180, 0));
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = Vector2.left * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            // A 180-degree turn about Y mirrors the body horizontally; the right-facing commands
            // reset it to identity.
            PlayerRigidBody2D.transform.localRotation = _PlayerFacingLeft;
        }


    }
}
