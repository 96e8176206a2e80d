using System.Collections.Generic;
using UnityEngine;

namespace BackGroundManager
{
    /// <summary>
    /// Handles per-frame contact for thrown dice and their clones. Implementations remove entries
    /// from both sets.
    /// </summary>
    public interface ICollisionCommand
    {
        /// <summary>
        /// 碰撞检测
        /// </summary>
        /// <param name="LaunchedDice">正常被发射的骰子集合</param>
        /// <param name="CopiedObject">克隆的骰子集合</param>
        void WallCollisionDetection(HashSet<Rigidbody2D> LaunchedDice, HashSet<Rigidbody2D> CopiedObject); // 碰撞检测方法
    }
}
