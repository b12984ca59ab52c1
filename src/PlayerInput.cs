/// <summary>
/// Holds the player's driving inputs as one shared object, keeping throttle and brake within 0..1
/// and steering within -1..1. Each of these three clamped values has two writers: the property
/// setter, which does nothing while the matching Is...KeyInput flag is true, and a Set...Input
/// method, which clamps without checking the flag. Keyboard handling sets the flag and then writes
/// through the method, so touch or tilt code writing the property cannot override a held key. Reset
/// returns to a resting state in which the brake is 0.05, not zero.
/// </summary>
public class PlayerInput
{
    private bool startEngineInput;
    private float throttleInput;
    public bool IsThrottleKeyInput;

    private float brakeInput;
    public bool IsBrakeKeyInput;

    private float steerInput;
    public bool IsSteerKeyInput;

    private float handBrakeInput;

    public PlayerInput()
    {
        Reset();
    }
    public void Reset()
    {
        // Reset writes through the guarded properties, so a value whose key flag is still set
        // keeps its key-driven value. TargetGear and HandBrakeInput are not reset.
        StartEngineInput = false;
        ThrottleInput = 0;
        BrakeInput = 0.05f;
        SteerInput = 0;
    }

    public bool StartEngineInput
    {
        get
        {
            return startEngineInput;
        }
        set
        {
            startEngineInput = value;
        }
    }
    public float ThrottleInput
    {
        get
        {
            return throttleInput;
        }
        set
        {
            if (IsThrottleKeyInput) {
                //无视油门输入
                return;
            }
            if (value > 1) throttleInput = 1;
            else if (value < 0) throttleInput = 0;
            else throttleInput = value;
        }
    }

    /// <summary>
    /// Same clamping as the ThrottleInput setter but ignores IsThrottleKeyInput; the keyboard code
    /// calls it after setting that flag.
    /// </summary>
    public void SetThrottleInput(float value){
        if (value > 1) throttleInput = 1;
        else if (value < 0) throttleInput = 0;
        else throttleInput = value;
    }

    public float BrakeInput
    {
        get
        {
            return brakeInput;
        }
        set
        {
            if (IsBrakeKeyInput) {
                return;
            }
            if (value > 1) brakeInput = 1;
            else if (value < 0) brakeInput = 0;
            else brakeInput = value;
        }
    }

    public void SetBrakeInput(float value){
        if (value > 1) brakeInput = 1;
        else if (value < 0) brakeInput = 0;
        else brakeInput = value;
    }

    public float SteerInput
    {
        get
        {
            return steerInput;
        }
        set
        {
            if (IsSteerKeyInput) {
                return;
            }
            if (value > 1) steerInput = 1;
            else if (value < -1) steerInput = -1;
            else steerInput = value;
        }
    }

    public void SetSteerInput(float value){
        if (value > 1) steerInput = 1;
        else if (value < -1) steerInput = -1;
        else steerInput = value;
    }

    /// <summary>
    /// NULL until a gear is requested; nothing in this class changes it except the property.
    /// </summary>
    AutoMaticState targetGear = AutoMaticState.NULL;
    
    public AutoMaticState TargetGear
    {
        get {
            return targetGear;
        }
        set {
            targetGear = value;
        }
    }

    public float HandBrakeInput
    {
        get
        {
            return handBrakeInput;
        }
        // Unlike the other inputs, the handbrake has no clamping and no key flag.
        set
        {
            handBrakeInput = value;
        }
    }
}
