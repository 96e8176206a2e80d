using UnityEngine.InputSystem;

/// <summary>
/// 玩家键位操作：Movement 为 W A S D 合成的归一化二维向量，Attack 为鼠标左键，Skill 为 G 键。
/// </summary>
public class PlayerControl
{
    public PlayerActions Player = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Movement = new InputAction("Movement", InputActionType.Value);
        public InputAction Attack = new InputAction("Attack", InputActionType.Button, "<Mouse>/leftButton");
        public InputAction Skill = new InputAction("Skill", InputActionType.Button, "<Keyboard>/g");

        public PlayerActions()
        {
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }

        public void Enable()
        {
            Movement.Enable();
            Attack.Enable();
            Skill.Enable();
        }
    }
}
