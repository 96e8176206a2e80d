/*
 * Turns input into command objects. A movement vector selects one of nine direction structs, and
 * an attack mode string selects the normal or the skill attack.
 */
using PlayerAttack;
using PlayerMovement;
using UnityEngine;

namespace PlayerManager
{
    public static class CommandFactory
    {
        public static IMoveCommand Create_PlayerMovement(Vector2 PlayerVector2)
        {
            // Unity's == on Vector2 treats tiny differences as equal, so inputs that are almost
            // exactly zero or along an axis match these cases.
            if (PlayerVector2 == Vector2.zero)
            {
                return new PlayerMoveStillness();
            }
            else if (PlayerVector2 == Vector2.up)
            {
                return new PlayerMoveUp();
            }
            else if (PlayerVector2 == Vector2.down)
            {
                return new PlayerMoveDown();
            }
            else if (PlayerVector2 == Vector2.left)
            {
                return new PlayerMoveLeft();
            }
            else if (PlayerVector2 == Vector2.right)
            {
                return new PlayerMoveRight();
            }
            else if(PlayerVector2.x > 0)
            {
                if(PlayerVector2.y>0)
                {
                    return new PlayerMoveTopRight();
                }
                else
                {
                    return new PlayerMoveBottomRight();
                }
            }
            else if(PlayerVector2.x < 0)
            {
                if(PlayerVector2.y > 0)
                {
                    return new PlayerMoveTopLeft();
                }
                else
                {
                    return new PlayerMoveBottomLeft();
                }
            }
            // Reached when x is 0 but y is not 0 or ±1, for example (0, 0.5); Player_Move then
            // does nothing that step.
            return null;
        }
        
        public static IAttackCommand Create_PlayerAttack(string AttackMode)
        {
            // A null AttackMode throws NullReferenceException, and an unrecognised mode returns
            // null.
            if(AttackMode.Equals(_NormalAttack))
            {
                return new PlayerNormalAttack();
            }
            else if(AttackMode.Equals(_SkillAttack))
            {
                return new PlayerSkillAttack();
            }
            return null;
        }
        /// <summary>
        /// Static initializers run before the class is first used, so declaring these after the
        /// methods is fine.
        /// </summary>
        static string _NormalAttack="NormalAttack";
        static string _SkillAttack="SkillAttack";
    }
}
