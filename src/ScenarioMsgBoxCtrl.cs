/*
 * Runs a scenario dialogue box that types its text out one character at a time and slides in and
 * out on a tween. The instance accessor first searches the scene, and only if none is found does
 * it build the box from a Resources prefab, keep it across scene loads and start it hidden. Awake
 * caches six portrait objects, the label, the tween and the next button, so every public method
 * depends on Awake having run. SetMsgBoxInfo must come before FullMsgRightNow or the typing step,
 * because those read fullText, which only SetMsgBoxInfo assigns.
 */
using UnityEngine;

public class ScenarioMsgBoxCtrl : MonoBehaviour {

	//=================================================================================
	//////* Singleton *//////////////////////////////////////////////////////////////////
	private static ScenarioMsgBoxCtrl _instance;
	public static ScenarioMsgBoxCtrl instance{
		get
		{
			//인스턴스가 필요한 시점에 Static 메서드를 통해 인스턴스에 접근하고, 만일 인스턴스가 비어있다면 Unity의 검색 기능을 통해 해당타입의 인스턴스를 찾아 연결해 줍니다.
			if( _instance == null )
			{
				// An instance already in the scene wins, and it is not marked DontDestroyOnLoad
				// here.
				_instance = FindObjectOfType( typeof( ScenarioMsgBoxCtrl ) ) as ScenarioMsgBoxCtrl;
				
				//unity 검색을 실행한 뒤에도 인스턴스를 찾을 수 없다면 프리팹을 통해 인스턴스를 생성합니다.
				if( _instance == null )
				{
					GameObject go = Instantiate ( Resources.Load( "prefab/UI/ScenarioMsgBoxCtrl", typeof(GameObject) ) ) as GameObject;
					go.name = "ScenarioMsgBoxCtrl";
					DontDestroyOnLoad( go );
					_instance = go.GetComponent<ScenarioMsgBoxCtrl>();
					// The prefab instance starts inactive; MsgBoxStartAni is what turns it on.
					_instance.gameObject.SetActive(false);
				}
			}
			return _instance;
		}
	}
	//=================================================================================

	GameObject button_Next;


	TweenPosition tweenMove;
	UILabel msgLabel = null;
	string fullText;


	GameObject msgTalkUnit1;
	GameObject msgTalkUnit2;
	GameObject msgTalkUnit3;
	GameObject msgTalkUnit4;
	GameObject msgTalkUnit5;
	GameObject msgTalkUnit6;

	void Awake()
	{
		msgTalkUnit1 = transform.Find ("messageBox/IronJane1").gameObject;
		msgTalkUnit2 = transform.Find ("messageBox/IronJane2").gameObject;
		msgTalkUnit3 = transform.Find ("messageBox/IronJane3").gameObject;
		msgTalkUnit4 = transform.Find ("messageBox/IronJane4").gameObject;
		msgTalkUnit5 = transform.Find ("messageBox/IronJane5").gameObject;
		msgTalkUnit6 = transform.Find ("messageBox/IronJane6").gameObject;

		// Playing this tween forward slides the box in, and playing it in reverse slides it out.
		tweenMove = transform.Find ( "messageBox" ).GetComponent<TweenPosition> ();
		msgLabel = transform.Find ("messageBox/Label").GetComponent<UILabel>();

		button_Next = UIHelper.GetComponentInChildren<BoxCollider> (gameObject, "Button_Next_Scenario", true).gameObject;
		UIEventListener.Get(button_Next).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}


	public void SetTransformParent( Transform _parent )
	{
		this.transform.parent = _parent;
		this.transform.localScale = new Vector3 ( 1.0f, 1.0f, 1.0f );
		this.transform.localPosition = new Vector3 ( 0.0f, 0.0f, 0.0f );
	}


	/// <summary>
	/// Hides all six portraits and then shows the one matching _type, so any value outside 1 to 6
	/// leaves every portrait hidden.
	/// </summary>
	public void SetMsgTalkUnit( int _type )
	{
		msgTalkUnit1.SetActive (false);
		msgTalkUnit2.SetActive (false);
		msgTalkUnit3.SetActive (false);
		msgTalkUnit4.SetActive (false);
		msgTalkUnit5.SetActive (false);
		msgTalkUnit6.SetActive (false);

		if (_type == 1) {
			msgTalkUnit1.SetActive (true);
		} else if (_type == 2) {
			msgTalkUnit2.SetActive (true);
		} else if (_type == 3) {
			msgTalkUnit3.SetActive (true);
		} else if (_type == 4) {
			msgTalkUnit4.SetActive (true);
		} else if (_type == 5) {
			msgTalkUnit5.SetActive (true);
		} else if (_type == 6) {
			msgTalkUnit6.SetActive (true);
		}
	}


	public void SetMsgBoxInfo( UIEventListener.VoidDelegate btnOnClick, string _text, float _time )
	{
		// Assigning to onClick replaces whatever handler an earlier message bound to the button.
		UIEventListener.Get(button_Next).onClick = btnOnClick;

		msgLabel.text = string.Empty;
		fullText = _text;
		// The first character appears after _time seconds and then one more every 0.05 s, so a
		// 40-character text takes about 2 s after the delay.
		InvokeRepeating ("MsgTextUpdate", _time, 0.05f);
	}


	/// <summary>
	/// The label's current length serves as the cursor into fullText. For "Hi" the label goes "" to
	/// "H" to "Hi", and the next call cancels the repeat.
	/// </summary>
	void MsgTextUpdate()
	{
		if (msgLabel.text.Length < fullText.Length) {
			msgLabel.text += fullText[msgLabel.text.Length];
		}
		else {
			CancelInvoke ("MsgTextUpdate");
		}
	}


	public void MsgBoxStartAni( float _delay )
	{
		gameObject.SetActive (true);

		// The slide-in must not run the hide that a last slide-out left on the tween.
		tweenMove.RemoveOnFinished (new EventDelegate (this, "MsgBoxEndAniEnd"));
		tweenMove.delay = _delay;
		tweenMove.PlayForward ();
	}


	public void MsgBoxEndAni( float _delay )
	{
		tweenMove.delay = _delay;
		// SetOnFinished replaces the tween's finish handlers, so the box deactivates itself once
		// the slide-out ends.
		tweenMove.SetOnFinished (new EventDelegate (this, "MsgBoxEndAniEnd"));
		tweenMove.PlayReverse ();
	}


	/// <summary>
	/// Reached only through the method-name string in the EventDelegate, so renaming it breaks both
	/// that string and the one in MsgBoxStartAni.
	/// </summary>
	void MsgBoxEndAniEnd()
	{
		gameObject.SetActive (false);
	}


	/// <summary>
	/// Returns true when it had to cut the typing short and fill in the whole text, and false when
	/// the text was already complete, so a caller can tell a skip from a finished message.
	/// </summary>
	public bool FullMsgRightNow()
	{
		bool bResult = false;

		if (msgLabel.text.Length != fullText.Length) {
			CancelInvoke ("MsgTextUpdate");
			msgLabel.text = fullText;
			bResult = true;
		}

		return bResult;	
	}


	public void MsgBoxSetActive( bool _val )
	{
		gameObject.SetActive (_val);
	}
}
