/*
 * Base for popups that slide in from above. showPopUpLayer calls initLayer first, then tweens the
 * popup to the origin at z = -1 in TIME seconds. hidePopUpLayer tweens it back up to y = 1080, the
 * height where MainUIManager parks popups at start.
 */
using UnityEngine;

public abstract class MainPopUpBase : MonoBehaviour
{
    public const float TIME = 0.2f;
    public abstract void initLayer();

    public void showPopUpLayer()
    {
        this.initLayer();
        TweenPosition tp = TweenPosition.Begin(this.gameObject, TIME, new Vector3(0, 0, -1));
        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "showFinish";
        if (this.gameObject.GetComponent<UIPanel>())
        {
            // A popup with a UIPanel starts at 0.99 alpha and fades to full opacity over the same
            // time as the slide.
            this.gameObject.GetComponent<UIPanel>().alpha = 0.99f;
            TweenAlpha.Begin(this.gameObject, TIME, 1);
        }
    }

    public void hidePopUpLayer()
    {
		TweenPosition tp = TweenPosition.Begin(this.gameObject, TIME, new Vector3(0, 1080, -1));
        tp.eventReceiver = this.gameObject;
        // The tween calls this method name on the popup when the slide ends; both finish handlers
        // are empty.
        tp.callWhenFinished = "HideFinish";
    }

    //only to do sth
    private void showFinish()
    {
        //do nothing
    }

    private void HideFinish()
    {
        //do nothing
    }
}
