/*
 * Base for full-screen layers that slide horizontally one display width at a time. MainUIManager
 * calls pushLayer or popLayer on two layers at once. Each layer disables its own buttons and
 * tweens for TIME seconds, and the tween then calls pushFinish or popFinish by name. The layer
 * that ends at the origin becomes enabled, re-enables its buttons and the return button, and gets
 * layerEnabled(true); the other gets layerEnabled(false).
 */
using UnityEngine;

public abstract class MainLayerBase : MonoBehaviour
{
    public const float TIME = 0.3f;

	protected bool isEnabled;
	public bool IsEnabled
	{
		get {return isEnabled;}
		set {isEnabled = value;}
	}

	public abstract void layerEnabled(bool enable); 
	
	public abstract void initLayer();

	protected float getDisplayWidth()
    {
		Camera camera = transform.root.GetComponentInChildren<Camera>();
        UIRoot root = transform.root.GetComponent<UIRoot>();
        // Width in UI units is the UIRoot's active height times the screen aspect; an active
        // height of 1080 on a 1920x1080 screen gives 1920.
        float width = root.activeHeight * ((float)camera.pixelWidth / camera.pixelHeight);
        return width;
    }

    //to pushLayer
    public void pushLayer()
    {
        GameTools.setButtonsEnable(this.gameObject, false, false);
		// Slides left by one display width, so a layer parked at x = width ends at 0 and one at 0
		// ends at -width.
		TweenPosition tp = TweenPosition.Begin(this.gameObject, TIME, new Vector3(this.transform.localPosition.x - getDisplayWidth(), 0, 0));
        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "pushFinish";
    }

    //to popLayer
    public void popLayer()
    {
        GameTools.setButtonsEnable(this.gameObject, false, false);
        TweenPosition tp = TweenPosition.Begin(this.gameObject, TIME, new Vector3(this.transform.localPosition.x + getDisplayWidth(), 0, 0));
        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "popFinish";
    }

    public void pushFinish()
    {
        // Unity's Vector3 equality is approximate, so small rounding left by the tween still
        // counts as the origin.
        if (this.transform.localPosition == Vector3.zero)
        {
            this.isEnabled = true;
            GameTools.setButtonsEnable(this.gameObject, true, false);
            this.layerEnabled(true);
            this.setReturnButtonEnable();
        }
        else
        {
            this.isEnabled = false;
            GameTools.setButtonsEnable(this.gameObject, false, false);
            this.layerEnabled(false);
        }
    }

    public void popFinish()
    {
        if (this.transform.localPosition == Vector3.zero)
        {
            this.isEnabled = true;
            GameTools.setButtonsEnable(this.gameObject, true, false);
            this.layerEnabled(true);
            this.setReturnButtonEnable();
        }
        else
        {
            this.isEnabled = false;
            GameTools.setButtonsEnable(this.gameObject, false, false);
            this.layerEnabled(false);
        }
    }

    private void setReturnButtonEnable()
    {
        MainUIManager.instance.setButtonEnableFinish(true);
    }
}
