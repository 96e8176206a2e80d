/*
 * Declares the command interfaces for enemy attack and death animations.
 */
namespace EnemyManager
{
    // 攻击动画
    public interface INormalAttack
    {
        void EnemyNormalAttackExecute();// 普通攻击
    }
    // 死亡动画
    public interface IDeath
    {
        void EnemyDeathExecute(); // 死亡动画
    }
}
