/*
 * Runs the login screen. Start fills both inputs with the nick and password saved in PlayerPrefs
 * and authenticates automatically when a nick exists; otherwise it slides the login UI into view.
 * Network replies route a logged-in player by scenario step and show a popup on a password
 * mismatch.
 */
using SimpleJSON;
using UnityEngine;


public class LoginCtl : MonoBehaviour {
  private CrossCtl cc;

  private GameObject ui_Login;

  void Start() {
    this.cc = CrossCtl.getInstance(this.gameObject);

    this.ui_Login = GameObject.Find("UI_Login");

    // 닉네임이 저장된 적이 있으면 저장된 값으로 인증 요청.
    string nick = PlayerPrefs.GetString("nick");
    string passwd = PlayerPrefs.GetString("passwd");

    GameObject.Find("Input_nick").GetComponent<UIInput>().value = nick;
    GameObject.Find("Input_pass").GetComponent<UIInput>().value = passwd;

    // PlayerPrefs.GetString returns an empty string for a missing key, so a first run takes the
    // else branch.
    if( nick != string.Empty ) {
      this.cc.doAuth(nick, passwd);
    }
    else {
      GameObject uiLogin = GameObject.Find("UI_Login");
      TweenPosition.Begin(uiLogin, 0.2f, new Vector3(0f, 0f, 0f)).method = UITweener.Method.EaseInOut;
    }
  }

  public void handleNetworkEvent(NetworkEvent eType, string msg) {

    // 네트워크 작동 중 무한입력을 방지하는 차단 스프라이트 제거.
    if( GameObject.Find("BlockingPanel") != null ) {
      GameObject.Find("BlockingPanel").SetActive(false);
    }

    if( eType == NetworkEvent.Logined ) {
      // 스토리 단계가 0이면 스토리 시작화면으로.
      if( InstanceDataManager.userAccountData.scenarioStep == 0 ) {
        this.cc.GoOtherScene("Scenario_Intro");
      }
      // 아니면 메뉴화면으로.
      else {
        this.cc.GoOtherScene("Deploy");
      }
    }
    else if( eType == NetworkEvent.PassMismatch ) {
      ui_Login.GetComponent<UI_Login>().OpenPopupBridge("ERROR!\n\nPassworld Mismatch");
    }
  }
}
