/*
 * Drives the player up and to the left and turns it to face left, like the bottom-left command
 * with the Y component reversed.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveTopLeft : IMoveCommand
    {
        private static string _IsMove = "IsMove";

        private static Vector2 vector2 = new Vector2(-1, 1);
        private static Quaternion _PlayerFacingLeft = Quaternion.Euler(new Vector3(0, 180, 0));//左侧
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {

            // Speed 3 gives (-3, 3).
            PlayerRigidBody2D.velocity = vector2 * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            PlayerRigidBody2D.transform.localRotation = _PlayerFacingLeft;
        }
    }
}
