/*
 * Base class for popup layers that slide between the centre and off-screen positions with a
 * 0.3-second position tween. Subclasses supply initLayer, which runs before the slide to the
 * centre. They also supply two finish callbacks, which the tween calls by name on reaching the
 * centre or the upper position. The bottom, left and right moves set no callback.
 */
using UnityEngine;

public abstract class GamePopUpBase : MonoBehaviour {
        public const float TIME = 0.3f;
        
	    protected Vector2 getDisplayPixel()
	    {
		        Camera c = transform.root.GetComponentInChildren<Camera>();
		        UIRoot ui = transform.root.GetComponent<UIRoot>();
		        // Width is UIRoot.activeHeight scaled by the camera's aspect ratio; 1080 on a
		        // 1920x1080 screen gives 1920. The height returned is fixed at 1080, not
		        // activeHeight.
		        float width = ui.activeHeight * ((float)c.pixelWidth/(float)c.pixelHeight);
		        return new Vector2(width,1080f);
	    }
	    
	    public void showPopUpLayer()
	    {
            if (gameObject.activeSelf == false)
            {
                    gameObject.SetActive(true);
            }
	    }

	    public void hidePopUpLayer()
	    {
            if (gameObject.activeSelf == true)
            {
                    gameObject.SetActive(false);
            }
	    }
	    
	    public void moveLayerToBottom()
	    {
                TweenPosition tp = TweenPosition.Begin(gameObject,TIME,new Vector3(0f,-getDisplayPixel().y,0));
                // TweenPosition.Begin can reuse the tween already on this object, so the receiver
                // and callback are cleared. Otherwise a finish callback from an earlier move could
                // fire again.
                tp.eventReceiver = null;
		        tp.callWhenFinished = null;
	    }
	    
	    public void moveLayerToCenter()
	    {
                // initLayer runs before the tween starts, so the layer is set up while it slides
                // in rather than after it arrives.
                initLayer();

                TweenPosition tp = TweenPosition.Begin(gameObject,TIME,new Vector3(0f,0f,0));
                tp.eventReceiver = gameObject;
		        tp.callWhenFinished = "LayerToCenterFinish";
	    }
	    
	    public void moveLayerToUpper()
	    {
                TweenPosition tp = TweenPosition.Begin(gameObject,TIME,new Vector3(0f,getDisplayPixel().y,0));
                tp.eventReceiver = gameObject;
		        tp.callWhenFinished = "LayerToUpperFinish";
	    }
	    
	    public void moveLayerToLeft()
	    {
                TweenPosition tp = TweenPosition.Begin(gameObject,TIME,new Vector3(-getDisplayPixel().x,0,0));
                tp.eventReceiver = null;
		        tp.callWhenFinished = null;
	    }
	    
	    public void moveLayerToRight()
	    {
                TweenPosition tp = TweenPosition.Begin(gameObject,TIME,new Vector3(getDisplayPixel().x,0,0));
                tp.eventReceiver = null;
		        tp.callWhenFinished = null;
	    }
	    
	    public abstract void initLayer();
	
	    public abstract void LayerToUpperFinish();
	
	    public abstract void LayerToCenterFinish();

}
