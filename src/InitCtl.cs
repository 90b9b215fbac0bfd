/*
 * Starts the game from its first scene. Awake initializes the entry manager, keeps the screen from
 * sleeping and loads static data. Start shows the server's init message in the scrolling notify
 * bar. Network events then send the player to Login, the scenario intro or Deploy, based on the
 * message text and the saved scenario step. Two coroutines load a tank model from an asset bundle,
 * one through AssetBundleManager and one through a file cached on disk.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class InitCtl : MonoBehaviour {
  private AssetBundle bundle;
  
  private CrossCtl cc;

  /// <summary>
  /// url and version together identify the bundle for AssetBundleManager; OnDisable unloads the
  /// same pair.
  /// </summary>
  public string url = "http://assets.example/bundles/NewAssetBundle.unity3d";
  public int version = 2;

  private GameObject resNotifyLabel;
  private UILabel lable_status;

  void Awake() {
    Singleton<EntryManager>.instance.Init();

    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    this.cc = CrossCtl.getInstance(this.gameObject);

    GameObject lableStatusMessage = GameObject.Find("Label_StatusMessage");
    if( lableStatusMessage != null ) {
      this.lable_status = lableStatusMessage.GetComponent<UILabel>();
    }

    Immortal<DataManager>.instance.LoadStaticData();
  }

  void Start() {
    this.resNotifyLabel = GameObject.Find("NotifyCtl");
    this.resNotifyLabel.GetComponent<NotifyCtl>().InitNotify(this.cc.GetInitServerMsg());
  }

  private void setStatusMessage(string msg) {
    if( this.lable_status != null ) {
      this.lable_status.text = msg;
    }
  }

  // Handling of network events.
  public void handleNetworkEvent(NetworkEvent eType, string msg) {
    // Every event is echoed raw to the status label when that label exists.
    if( this.lable_status != null ) {
      this.lable_status.text = "Network event eType = " + eType + ", msg = " + msg;
    }

    // Routing matches the message text, not eType.
    if( msg == "Need login info" ) {
      this.cc.GoOtherScene("Login");
    }

    if( msg == "Login OK" ) {
      // 스토리 단계가 0이면 스토리 시작화면으로.
      if( InstanceDataManager.userAccountData.scenarioStep == 0 ) {
        this.cc.GoOtherScene("Scenario_Intro");
      }
      // 아니면 메뉴화면으로.
      else {
        this.cc.GoOtherScene("Deploy");
      }
    }
  }

  // 비동기화 ASSET BUNDLE 버전 -----
  IEnumerator DownloadAB() {
    yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
    this.bundle = AssetBundleManager.getAssetBundle(url, version);

    // Local position and scale are saved before parenting and then restored, because setting
    // parent keeps the world transform and would change the local values under Anchor.
    GameObject obj = Instantiate(bundle.Load("Ferdinand_SD_Model_Track", typeof(GameObject))) as GameObject;
    Vector3 localPos = obj.transform.localPosition;
    Vector3 localScale = obj.transform.localScale;
    obj.transform.parent = GameObject.Find("Anchor").transform; 
    obj.transform.localPosition = localPos;
    obj.transform.localScale = localScale;
  }
  void OnDisable() {
    AssetBundleManager.Unload(url, version, true);
  }


  // 동기화 ASSET BUNDLE 버전 -----
  IEnumerator LoadBundle() {
    string bundlePath = "http://assets.example/bundles/NewAssetBundle.unity3d";
    string docPath = Application.dataPath + "/Resources/Bundle/assetbundle.unity3d";

    // The bundle is cached under Application.dataPath/Resources/Bundle and downloaded only when
    // that file is missing.
    FileInfo fInfo = new FileInfo(docPath);
    WWW www;
    // assetbundle 파일이 없을 경우만 다운로드 및 파일생성
    if(!fInfo.Exists) {
      www = new WWW(bundlePath);
      yield return www;

      // A failed download saves nothing, so the next start downloads again.
      if(www.isDone && string.IsNullOrEmpty(www.error)) {
        FileStream fs = new FileStream(docPath, FileMode.Create);
        BinaryWriter w = new BinaryWriter(fs);

        w.Write(www.bytes);

        w.Close();
        fs.Close();
      }
    }

    // The model is always loaded from the local copy through a file URL.
    www = new WWW("file:///" + docPath);
    yield return www;

    if(www.isDone) {
      GameObject obj = Instantiate(www.assetBundle.Load("Tiger-Early_SD_Model_Track", typeof(GameObject))) as GameObject; 
      Vector3 localPos = obj.transform.localPosition;
      Vector3 localScale = obj.transform.localScale;
      obj.transform.parent = GameObject.Find("Anchor").transform; 
      obj.transform.localPosition = localPos;
      obj.transform.localScale = localScale;
      // The model is out: the bundle is let go, so a later load of the same file works.
      www.assetBundle.Unload(false);
    }
  }
}
