using System;
using UnityEngine;

public class UI_Scenario_Intro : MonoBehaviour {
    private GameObject button_GoDeploy;
    private GameObject introScrollBg;

    /// <summary>
    /// Index of the line now shown. It starts at 0 and reaches scenarioMsg.Length only when the
    /// intro ends.
    /// </summary>
    private int msgStep = 0;
    /// <summary>
    /// Holds lookup keys until Awake replaces each entry with its localized text. After that, the
    /// array holds display text.
    /// </summary>
    private string[] scenarioMsg = new string[] {
        "SCENARIO_0_0",
        "SCENARIO_0_1",
        "SCENARIO_0_2",
        "SCENARIO_0_3",
        "SCENARIO_0_4",
        "SCENARIO_0_5",
        "SCENARIO_0_6",
        "SCENARIO_0_7",
        "SCENARIO_0_8",
        "SCENARIO_0_9",
        "SCENARIO_0_10",
        "SCENARIO_0_11",
        "SCENARIO_0_12",
        "SCENARIO_0_13",
        "SCENARIO_0_14",
        "SCENARIO_0_15",
        "SCENARIO_0_16",
        "SCENARIO_0_17",
        "SCENARIO_0_18",
        "SCENARIO_0_19",
        "SCENARIO_0_20",
        "SCENARIO_0_21",
        "SCENARIO_0_22",
        "SCENARIO_0_23",
        "SCENARIO_0_24"
    };

    private void Awake() {
        introScrollBg = transform.Find("IntroScrollBg").gameObject;
        button_GoDeploy = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_GoDeploy", true).gameObject;
        UIEventListener.Get(button_GoDeploy).onClick = OnButton_GoDeploy;
        UIEventListener.Get(button_GoDeploy).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        SoundManager.instance.PlayBgmSound("bgm1");

        SetIntroMsg();

        // Overwrites the entries in place, so this must run only once, because a second pass would
        // look up the translated text as a key.
        for (int i = 0; i < scenarioMsg.Length; i++) {
            scenarioMsg[i] = StaticDataManager.GetTxtLocalizeInfo(scenarioMsg[i]).txt;
        }
    }//Awake().

    private void SetIntroMsg() {
        TextAsset textAsset;
        // Only the Korean setting picks the Korean file, and any other stored value gets the
        // English file.
        if (PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor) {
            textAsset = (TextAsset)Resources.Load("JSON/Txt_kor_intro");
        } else {
            textAsset = (TextAsset)Resources.Load("JSON/Txt_eng_intro");
        }
        
        // The whole text asset becomes the text of a single label.
        transform.Find("IntroScrollBg/UI_campaign/StageBg/Scroll View/Label").GetComponent<UILabel>().text = textAsset.ToString();
    }//SetIntroMsg().

    private void OnButton_GoDeploy(GameObject btnobj) {
        SoundManager.instance.PlayEffSound("eff1");
        // The fade panel calls back by method name, so this string must match FadeInEnd.
        FadePanelCtrl.instance.InitFadeIn(this, "FadeInEnd", 1f); // 페이드 인.
    }//OnButton_GoDeploy().

    /// <summary>
    /// 다음 스텝으로 넘어가기 전에 페이드 인 -> 스크롤뷰 숨기기 -> 페이드 아웃 -> 씬튜토리얼을 찍어준다.  이후에 시작.
    /// </summary>
    private void FadeInEnd() {
        FadePanelCtrl.instance.FadeInEnd(this, "FadeInEnd"); // 호출 후 딜레이 삽입.

        // The scroll is hidden while the screen is covered, before the screen fades back out.
        introScrollBg.SetActive(false);

        FadePanelCtrl.instance.InitFadeOut(this, 1f); // 페이드 아웃.

        ScenarioMsgBoxCtrl.instance.SetTransformParent(transform); // 메시지 박스 부모 트랜스폼 설정.
        ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(0); // 메시지 박스 대사 가능 유닛 설정, 0은 젤리.
        ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo( Scenario_next, String.Format(scenarioMsg[msgStep], InstanceDataManager.userAccountData.nick), 1.0f ); // 대사정보 셋팅.
        ScenarioMsgBoxCtrl.instance.MsgBoxStartAni(0f); // 메시지 박스 시작.

    }//FadeInEnd().

    /// <summary>
    /// 시나리오의 다음 스텝으로 넘어가는 곳
    /// </summary>
    private void Scenario_next( GameObject btnObj ) {
        SoundManager.instance.PlayEffSound("eff1");

        //메시지 박스가 다 출력되지 않았을 때는, 다음 스텝으로 넘어가지 않게 한다. 이곳에서 식별한다.
        if (ScenarioMsgBoxCtrl.instance.FullMsgRightNow()) {
            return;
        }

        msgStep++;
            
        if (msgStep >= scenarioMsg.Length) {
            FadePanelCtrl.instance.InitFadeIn(this, "SceneMoveFadeInEnd", 1f); // 페이드 인.
            return;
        }

        switch (msgStep) {
            case 3:
                ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo(Scenario_next, String.Format(scenarioMsg[msgStep], InstanceDataManager.userAccountData.nick), 0.2f); // 대사정보 셋팅.
                break;
            default:
                ScenarioMsgBoxCtrl.instance.SetMsgBoxInfo(Scenario_next, scenarioMsg[msgStep], 0.2f); // 대사정보 셋팅.
                break;
        }//switch_end.

        //메세지박스의 대사 가능한 유닛 체크.
        switch (msgStep) {
            case 0: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(0); break;
            case 1: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(0); break;
            case 2: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(0); break;
            case 3: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 4: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 5: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 6: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(3); break;
            case 7: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(3); break;
            case 8: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(3); break;
            case 9: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(3); break;
            case 10: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 11: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 12: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 13: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 14: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 15: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 16: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 17: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(1); break;
            case 18: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(1); break;
            case 19: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(1); break;
            case 20: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(1); break;
            case 21: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(1); break;
            case 22: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 23: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
            case 24: ScenarioMsgBoxCtrl.instance.SetMsgTalkUnit(2); break;
        }
    }//Scenario_next().

    /// <summary>
    /// 다음 씬으로 이동하기 직전에 시나리오 스텝을 증가 시키고 서버 통신과 함께 넘겨준다.
    /// </summary>
    private void SceneMoveFadeInEnd() {
        // Ends the fade that Scenario_next started under this same name.
        FadePanelCtrl.instance.FadeInEnd(this, "SceneMoveFadeInEnd");

        InstanceDataManager.userAccountData.scenarioStep = 1; // 다음 스텝으로 증가.
        CrossCtl.instance.SendScenarioSetpReq(); // 시나리오 스텝을 서버로 넘겨준다.

        CrossCtl.instance.GoOtherScene("Deploy");
    }//SceneMoveFadeInEnd().

}//Class_end.
