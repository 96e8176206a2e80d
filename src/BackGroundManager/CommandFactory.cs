/*
 * Supplies the collision command that BackGroundManager runs each frame.
 */
using UnityEngine;

namespace BackGroundManager
{
    public static class CommandFactory 
    {
        /// <summary>
        /// 创建碰撞指令
        /// </summary>
        public static ICollisionCommand CreateCollisionCommand() 
        {
            return new BackGroundWallCollision();
        }
    }
}
