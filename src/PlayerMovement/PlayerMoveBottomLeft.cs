/*
 * Drives the player down and to the left, sets the IsMove animator flag, and flips the body to
 * face left.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveBottomLeft : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        private static Vector2 vector2 = new Vector2(-1, -1);
        private static Quaternion _PlayerFacingLeft = Quaternion.Euler(new Vector3(0, 180, 0));
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            // Speed 4 gives (-4, -4), a speed of about 5.66 units per second.
            PlayerRigidBody2D.velocity = vector2 * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            PlayerRigidBody2D.transform.localRotation = _PlayerFacingLeft;
        }

    }
}
