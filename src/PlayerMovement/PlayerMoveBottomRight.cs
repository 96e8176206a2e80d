/*
 * Drives the player down and to the right with the IsMove flag set, and restores identity rotation
 * so the body faces right.
 */
using UnityEngine;
using PlayerManager;
namespace PlayerMovement
{
    public struct PlayerMoveBottomRight : IMoveCommand
    {
        private static string _IsMove = "IsMove";
        private static Vector2 vector2 = new Vector2(1, -1);
        public void PlayerMoveExecute(Rigidbody2D PlayerRigidBody2D, int Speed, Animator PlayerAnimator)
        {
            PlayerRigidBody2D.velocity = vector2 * Speed;
            PlayerAnimator.SetBool(_IsMove, true);
            // Identity undoes the 180-degree Y turn that the left-facing commands apply.
            PlayerRigidBody2D.transform.localRotation = Quaternion.identity;
        }

    }
}
