public class PlayerControlConfig
{
    /// <summary>
    /// Alpha bounds are 0 to 1; minAlpha above 0 keeps idle controls visible.
    /// </summary>
    public static float minAlpha = 0.6f;      // Minimum Transparency - used for GUI Elements when they are not in use (evades hiding HUD from player)
    public static float maxAlpha = 1f;         // Maximum Transparency - make 1 for full opaque.
    public static float minScale = 0.8f;
    public static float maxScale = 1f;
    public static float NotActivatedAlpha = 0f;
    public static PlayerControlMode playerControlMode = PlayerControlMode.BUTTONS;         // Determines what type of control scheme to use
    public static PlayerControlDirection playerControlDirection = PlayerControlDirection.LEFT; //this determines whether the player-control inputs are on the right or left side of the screen.
    public static float MinBrakeValue = 0.3f;

    /// <summary>
    /// Single shared input state written by every control and keyboard; last writer in a frame
    /// wins.
    /// </summary>
    public static PlayerInput playerInput = new PlayerInput();
    
}
