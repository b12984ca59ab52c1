/*
 * Popup for a crash that offers close, resume and unlock. Awake registers the static instance and
 * wires the three buttons. initLayer decides whether resume is offered, based on whether a relive
 * ad is available. Close moves on to the finish layer and plays the game-over sound. Resume plays
 * the relive ad, and unlock starts a RewindTime payment. The two public callbacks both lead to the
 * replay layer.
 */
using UnityEngine;
using XQPlugins;

public class GameCrashLayer : GamePopUpBase
{
    public UIButton m_ButtonClose;
    public UIButton m_ButtonUnLock;
    public UIButton m_ButtonResume;

    public UISprite m_SpriteResumeImg;
    public UISprite m_SpriteResumePrice;
    public UISprite m_SpriteUnLockPrice;

    private static GameCrashLayer _instance;
    public static GameCrashLayer instance { get { return _instance; } }

    private void Awake()
    {
        // The most recent Awake overwrites the instance, so it stays null until this popup has
        // been awakened once.
        _instance = this;
        UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
        UIEventListener.Get(m_ButtonResume.gameObject).onClick = OnResume;
        UIEventListener.Get(m_ButtonUnLock.gameObject).onClick = OnUnlock;
    }

    void OnClose(GameObject obj)
    {
        GameUIManager.instance.pushLayer(GameFinishLayer.instance);
        SoundControl.instance.PlaySound(SoundEnum.GameOver);
    }

    void OnResume(GameObject obj)
    {
        XQVedio.instance.playADOfRelive();
    }

    void OnUnlock(GameObject obj)
    {
        PayManager.instance.OnPay(PayManager.PayType.RewindTime);
    }

    public override void initLayer()
    {
        // The button and both resume sprites are switched together, so the resume price and image
        // are hidden whenever the button is.
        if (!XQVedio.instance.haveADOfRelive())
        {
            m_ButtonResume.gameObject.SetActive(false);
            m_SpriteResumeImg.enabled = false;
            m_SpriteResumePrice.enabled = false;
        }
        else
        {
            m_ButtonResume.gameObject.SetActive(true);
            m_SpriteResumeImg.enabled = true;
            m_SpriteResumePrice.enabled = true;
        }
    }

    public override void LayerToUpperFinish() { }
    public override void LayerToCenterFinish() { }

    /// <summary>
    /// Unlock and ad completion lead to the same replay layer, so a successful payment and a
    /// watched relive ad continue identically.
    /// </summary>
    public void callback_FinishUnLock()
    {
        GameUIManager.instance.pushLayer(GameRePlayLayer.instance);
    }

    public void callback_FinishMedia()
    {     
        GameUIManager.instance.pushLayer(GameRePlayLayer.instance);
    }


}
