/*
 * Fades a full-screen image in or out over another UI object by reparenting one shared panel under
 * it and tweening the alpha of its FadeImg child. A fade-in calls back a named method on the
 * target when done, which FadeInEnd later detaches. A fade-out hides the panel itself when it
 * finishes.
 */
using UnityEngine;

public class FadePanelCtrl : MonoBehaviour {
	
	
	private static FadePanelCtrl _instance;
	public static FadePanelCtrl instance
	{
		get
		{
			if( _instance == null ){
				_instance = GameObject.FindObjectOfType( typeof(FadePanelCtrl) ) as FadePanelCtrl;
				if( _instance == null ){
					// Created from a Resources prefab, kept across scene loads and left inactive
					// until a fade starts.
					GameObject obj = GameObject.Instantiate(Resources.Load("prefab/UI/FadePanelCtrl", typeof(GameObject))) as GameObject;
					obj.name = "FadePanelCtrl";
					DontDestroyOnLoad (obj);
					_instance = obj.GetComponent<FadePanelCtrl>();
					_instance.gameObject.SetActive(false);
				}
			}			
			return _instance;
		}
	}


	private TweenAlpha tweenFade;
	private UISprite tweenImg;
	
		
	void Awake()
	{
		tweenFade = transform.Find("FadeImg").GetComponent<TweenAlpha>();
		tweenImg = transform.Find("FadeImg").GetComponent<UISprite>();
	}

	
	public void InitFadeIn(MonoBehaviour target, string cbName, float _time = 1){
		
		// Parenting under the target with unit scale and zero local position lays the panel over
		// that target's UI.
		transform.parent = target.transform;
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = new Vector3(0,0,0);
		transform.gameObject.SetActive(true);
		
		
		TweenAlpha imgFade = UITweener.Begin<TweenAlpha>(transform.Find("FadeImg").gameObject, _time);
		imgFade.from = 0f;
		imgFade.to = 1f;
		
		imgFade.SetOnFinished(new EventDelegate(target, cbName));
	}
	
	public void FadeInEnd(MonoBehaviour target, string cbName){
		tweenFade.RemoveOnFinished(new EventDelegate(target, cbName));
	}
	
	
	public void InitFadeOut(MonoBehaviour target, float _time){
		
		transform.parent = target.transform;
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = new Vector3(0,0,0);
		
		gameObject.SetActive(true);
		
		
		TweenAlpha imgFade = UITweener.Begin<TweenAlpha>(transform.Find("FadeImg").gameObject, _time);
		imgFade.from = 1f;
		imgFade.to = 0f;
		
		imgFade.SetOnFinished(new EventDelegate(this, "FadeOutEnd"));
	}
	
	private void  FadeOutEnd(){
		
		// Detaches this callback and deactivates the panel, so it stays hidden until the next
		// fade.
		tweenFade.RemoveOnFinished(new EventDelegate(this, "FadeOutEnd"));
		
		transform.gameObject.SetActive(false);
	}

}
