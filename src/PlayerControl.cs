using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, as Unity's Input System generates them: Movement is W A S D as one
/// normalised 2D vector, Attack the left mouse button, Skill the G key.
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
