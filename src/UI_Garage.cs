/*
 * Garage screen controller: it wires the back button to the Deploy scene and provides an
 * input-blocking panel with a 15-second watchdog. While input is blocked, BlockingPanelTimer ticks
 * once per second. On timeout it unblocks input and shows a connection-lost popup, whose button
 * disconnects and reloads the Init scene.
 */
using UnityEngine;

public class UI_Garage : MonoBehaviour{
	private static UI_Garage Instance = null;
	public static UI_Garage instance{
        get{
            // Lazily resolves the UI_Garage in the scene, or creates a new GameObject carrying the
            // component if none is found.
            if(null == Instance){
                Instance = FindObjectOfType(typeof(UI_Garage)) as UI_Garage;
                
                if(null == Instance)
                    Instance = new GameObject ("UI_Garage").AddComponent<UI_Garage>();
            }
            return Instance;
        }
    }
	private GameObject button_Back;
	
	private GameObject blockingPanel;
	private int blockingPanelTimeOut;
	
	void Awake(){
		blockingPanel = transform.Find( "BlockingPanel" ).gameObject;
		
		SetUI_Button();
	}
	private void SetUI_Button(){
		button_Back = UIHelper.GetComponentInChildren<BoxCollider>( gameObject, "Button_Back", true ).gameObject;		
		UIEventListener.Get( button_Back ).onClick = OnButton_Back;
		// The press handler from UI_Eff gives the back button its shrink-on-press feedback.
		UIEventListener.Get( button_Back ).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
	}
	private void OnButton_Back( GameObject btnObj ){	
		SoundManager.instance.PlayEffSound("eff1");
		CrossCtl.instance.GoOtherScene( "Deploy" );
	}

	void BlockingPanelTimer(){
		blockingPanelTimeOut++;
		// The first tick comes 1s after blocking, so the popup appears about 15s later unless
		// SetUiInputBlock(false) cancels the timer first.
		if( blockingPanelTimeOut >= 15 ){
			SetUiInputBlock(false);
			
			string msg = string.Empty;
			if( PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor){
				msg = "서버와 연결이 끊어졌습니다.\n게임을 다시 시작합니다.";
			}else{
				msg = "Connection with the server has been lost.\nRestart the game.";
			}
			PopupBoxCtrl.instance.OpenPopup( transform, msg, OnButton_Network_Err );
		}
	}
	
	private void OnButton_Network_Err( GameObject btnObj ){
		SockCtl.instance.Disconnect();		
		SockCtl.instance.AppRestartData();
		Application.LoadLevel( "Init" );
	}
	
	public void SetUiInputBlock( bool isBlock ){
		if( isBlock ){
			// The counter is reset on both paths, so each block starts a fresh 15-tick window.
			blockingPanelTimeOut = 0;
			InvokeRepeating("BlockingPanelTimer", 1f, 1f );			
		}else{
			blockingPanelTimeOut = 0;
			CancelInvoke("BlockingPanelTimer");
		}
		blockingPanel.SetActive( isBlock );
	}
	


}
