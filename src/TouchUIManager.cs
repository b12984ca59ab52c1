/*
 * Sets up the touch driving controls and feeds keyboard input into the shared PlayerInput. Awake
 * finds the control components on named children and caches the configured mode and side; Start
 * applies them. Each Update compares those cached values with PlayerControlConfig and, on a
 * change, re-enables the right controls or re-lays them out. The same Update polls the keyboard
 * and sets the key flags in PlayerInput, which make the property writes from touch and tilt code
 * be ignored while keys are held.
 */
using UnityEngine;

public class TouchUIManager : MonoBehaviour
{
    MyCarWheel carWheel;
    MyCarGear carGear;
    MyCarBrake carBrake;
    MyCarPadel padelDrag;
    SteerButtonInput SteerButtons;
    TiltInput tiltInput;

    PlayerControlDirection playerControlDirectionTemp;
    PlayerControlMode playerControlMode;

    private float tempDpi;

    private float SteerButtonOffset = 0.4f;
    bool bbb = true;

    void Awake(){
        // Needs child objects with exactly these names carrying these components; a missing child
        // makes the lookup fail here.
        carWheel = transform.Find ("MyCarWheel").GetComponent<MyCarWheel>();
        carGear = transform.Find ("MyCarGear").GetComponent<MyCarGear> ();
        carBrake = transform.Find ("MyCarBrake").GetComponent<MyCarBrake>();
        padelDrag = transform.Find ("MyCarPadel").GetComponent<MyCarPadel> ();
        SteerButtons = transform.Find ("MyCarSteerButton").GetComponent<SteerButtonInput>();
        tiltInput = transform.Find ("MyCarTiltController").GetComponent<TiltInput> ();
        Debug.Log ("TouchUIManager Awake");
        // Cached so Update can notice when the global settings change; Start applies the initial
        // mode through ResetControls.
        playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
        playerControlMode = PlayerControlConfig.playerControlMode;
    }

    void Start ()
    {
        ResetControls ();
        tempDpi = MathTools.dpi;
    }

    public void SetWheelControlShow(bool b){
        carWheel.IsEnable = b;
    }

    public void SetSteerButtonsShow(bool b){
        SteerButtons.IsEnable = b;
    }

    public void SetGearShow(bool b){
        carGear.IsEnable = b;
    }

    public void SetBrakeShow(bool b){
        carBrake.IsEnable = b;
    }

    public void SetPadelShow(bool b){
        padelDrag.IsEnable = b;
    }

    public void SetTiltVisible(bool b){
        tiltInput.IsEnable = b;
    }

    void ResetControlsDirection(){
        carWheel.setRect ();
        SteerButtons.SetRect ();
        carBrake .setRect();
        padelDrag.setRect ();
        carGear.setRect ();
    }

    /// <summary>
    /// Gear, brake and pedal are shown in every mode; only the steering source differs: buttons,
    /// tilt, or wheel. A mode outside these cases toggles nothing but still re-lays out.
    /// </summary>
    public void ResetControlMode(){
        switch (playerControlMode){
            case PlayerControlMode.BUTTONS:
                SetWheelControlShow (false);
                SetSteerButtonsShow (true);
                SetTiltVisible(false);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow (true);
                break;
            case PlayerControlMode.TILT:
                SetWheelControlShow(false);
                SetSteerButtonsShow (false);
                SetTiltVisible (true);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow (true);
                break;
            case PlayerControlMode.WHEEL:
                SetWheelControlShow (true);
                SetSteerButtonsShow (false);
                SetTiltVisible (false);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow (true);
                break;
        }
        // Layout is redone after the enable switches so every control is placed for the current
        // side.
        ResetControlsDirection ();
    }

    /// <summary>
    /// Activated is separate from enabled: SteerButtonInput still draws when deactivated, but
    /// ignores touches and uses the not-activated alpha.
    /// </summary>
    public void SetControlsActivated(bool b){
        carWheel.isActivated = b;
        SteerButtons.isActivated = b;
        carBrake.isActivated = b;
        padelDrag.isActivated = b;
        carGear.isActivated = b;
    }

    void Update(){
        // A side change only needs a new layout; a mode change also switches which controls are
        // enabled.
        if (playerControlDirectionTemp != PlayerControlConfig.playerControlDirection) {
            playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
            ResetControlsDirection ();
        }

        if (playerControlMode != PlayerControlConfig.playerControlMode) {
            playerControlMode = PlayerControlConfig.playerControlMode;
            ResetControlMode ();
        }

        #region 键盘输入
        // Holding S or Down wins over W or Up: it requests the Back gear and full throttle, so
        // reversing is driven by throttle rather than brake.
        if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.W) || Input.GetKey (KeyCode.UpArrow)) {
            if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow)) {
                if (PlayerControlConfig.playerInput.TargetGear != AutoMaticState.Back) {
                    PlayerControlConfig.playerInput.TargetGear = AutoMaticState.Back;
                }
                // The flag is set before the write so touch code cannot overwrite the key value.
                // Releasing the keys only clears the flag; the last value stays until something
                // writes the property again.
                PlayerControlConfig.playerInput.IsThrottleKeyInput = true;
                PlayerControlConfig.playerInput.SetThrottleInput (1.0f);
            }else{
                if (PlayerControlConfig.playerInput.TargetGear != AutoMaticState.Forword) {
                    PlayerControlConfig.playerInput.TargetGear = AutoMaticState.Forword;
                }
                PlayerControlConfig.playerInput.IsThrottleKeyInput = true;
                PlayerControlConfig.playerInput.SetThrottleInput (1.0f);
            }
        }else{
            PlayerControlConfig.playerInput.IsThrottleKeyInput = false;
        }
        // A or Left wins over D or Right when both are held.
        if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.RightArrow)) {
            PlayerControlConfig.playerInput.IsSteerKeyInput = true;
            if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)){
                PlayerControlConfig.playerInput.SetSteerInput (-1.0f);
            }else{
                PlayerControlConfig.playerInput.SetSteerInput (1.0f);
            }
        }else{
            PlayerControlConfig.playerInput.IsSteerKeyInput = false;
        }
        // Space gives full brake and, like the other keys, blocks property writes to the brake
        // while held.
        if (Input.GetKey (KeyCode.Space)){
            PlayerControlConfig.playerInput.IsBrakeKeyInput = true;
            PlayerControlConfig.playerInput.SetBrakeInput (1.0f);
        }else{
            PlayerControlConfig.playerInput.IsBrakeKeyInput = false;
        }
        #endregion
    }


    public void ResetControls(){
        ResetControlMode ();
    }

    /// <summary>
    /// Clears every control's drag state and sets each finger index to -1, meaning no finger.
    /// Steering is zeroed through the property, so this has no effect while a steering key is held.
    /// </summary>
    public void ResetControlValue(){
        carWheel.isDraged = false;
        carWheel.wheelIndex = -1;
        carGear.isDraged = false;
        carGear.gearFingerIndex = -1;
        carBrake.isDraged = false;
        carBrake.brakeFingerIndex = -1;
        padelDrag.isDraged = false;
        padelDrag.padelFingerIndex = -1;
        SteerButtons.isLeftDraged = false;
        SteerButtons.ButtonLeftIndex = -1;
        SteerButtons.isRightDraged = false;
        SteerButtons.ButtonRightIndex = -1;
        PlayerControlConfig.playerInput.SteerInput = 0.0f;
    }
}
