/*
 * Each method here returns null, so a caller that invokes the result through ?. performs no
 * action.
 */
using PlayerManager;
using UnityEngine;

namespace EnemyManager
{
    public static class CommandFactory
    {
        public static IMoveCommand CreateSoldierMoveCommand()
        {
            return null;
        }
        public static INormalAttack CreateEnemyNormalAttackCommand()
        {
            return null;
        }
        public static IDeath CreateEnemyDeathCommand()
        {
            return null;
        }

    }
}
