/*
 * Builds a tank guide screen with three tabs, for attacker, hunter and destroyer tanks, each a
 * scrolling grid of icons filled from the static tank table, beside a 3D model of the selected
 * tank on a plate and an info label. Awake looks up the widgets, fills all three grids, selects
 * tab 1 and schedules the plate tween. Clicking an icon shows the blocking panel and plays the
 * pillar's TweenPosition in reverse. When that ends, PlateUpAniEnd swaps the model and text, then
 * after 0.3 s the tween plays forward and PlateDownAniEnd hides the panel. prevSelectedBtn and
 * tankObj carry the selection across these callbacks.
 */
using UnityEngine;

public class UI_Guide : MonoBehaviour {
    GameObject button_Back = null;
    GameObject button_attacker = null;
    GameObject button_hunter = null;
    GameObject button_destroyer = null;
    GameObject tankObj = null; //3D model
    GameObject tankPlate = null; //3D model

    GameObject platePillar = null; //guide down plate
    /// <summary>
    /// Turned on when an icon is clicked and off only in PlateDownAniEnd, so it stays up for the
    /// whole reverse, swap and forward cycle.
    /// </summary>
    GameObject blockingPanel = null;

    UIGrid grid_attacker = null;
    UIGrid grid_hunter = null;
    UIGrid grid_destroyer = null;
    /// <summary>
    /// Its scrollView is repointed to whichever tab's scroll view is visible, so dragging the list
    /// background scrolls the shown list.
    /// </summary>
    UIDragScrollView scrollviewBgDrag = null;
    UIScrollView scrollView_attacker = null;
    UIScrollView scrollView_hunter = null;
    UIScrollView scrollView_destroyer = null;

    GameObject resTankIconSlot = null;
    /// <summary>
    /// Icon currently drawn at half alpha. Only the attacker list sets it during Awake, so that
    /// list needs at least one tank before any icon click dereferences it.
    /// </summary>
    GameObject prevSelectedBtn = null;

    UILabel label_Title = null;
    UILabel label_TankInfo = null;

    UILabel label_BtnAttacker = null;
    UILabel label_BtnHunter = null;
    UILabel label_BtnDestroyer = null;
    UILabel label_infoAttacker = null;
    UILabel label_infoBtnHunter = null;
    UILabel label_infoBtnDestroyer = null;


    void Awake () {
        SetUI_Button();

        tankObj = null;
        tankPlate = GameObject.Find("GuideBack/TankPlate");
        platePillar = GameObject.Find("GuideBack");
        blockingPanel = transform.Find("BlockingPanel").gameObject;

        // Must be loaded before the SetGuideTankList calls below, which instantiate it for every
        // icon.
        resTankIconSlot = Resources.Load<GameObject>(GameDefine.UIPrefabPath +"TankIcon");
        scrollviewBgDrag = transform.Find("GuideTankListPlate").GetComponent<UIDragScrollView>();
        scrollView_attacker = transform.Find("GuideTankListPlate/ScrollView_Attacker").GetComponent<UIScrollView>();
        scrollView_hunter = transform.Find("GuideTankListPlate/ScrollView_Hunter").GetComponent<UIScrollView>();
        scrollView_destroyer = transform.Find("GuideTankListPlate/ScrollView_Destroyer").GetComponent<UIScrollView>();
        grid_attacker = transform.Find("GuideTankListPlate/ScrollView_Attacker/Grid").GetComponent<UIGrid>();
        grid_hunter = transform.Find("GuideTankListPlate/ScrollView_Hunter/Grid").GetComponent<UIGrid>();
        grid_destroyer = transform.Find("GuideTankListPlate/ScrollView_Destroyer/Grid").GetComponent<UIGrid>();
        
        label_TankInfo = transform.Find("TankInfoPlate/InfoLabel").GetComponent<UILabel>();

        label_BtnAttacker = transform.Find("GuideTankListPlate/ButtonAttacker/TitleLabel").GetComponent<UILabel>();
        label_BtnHunter = transform.Find("GuideTankListPlate/ButtonHunter/TitleLabel").GetComponent<UILabel>();
        label_BtnDestroyer = transform.Find("GuideTankListPlate/ButtonDestroyer/TitleLabel").GetComponent<UILabel>();
        label_infoAttacker = transform.Find("GuideTankListPlate/AttackerInfoLabel").GetComponent<UILabel>();
        label_infoBtnHunter = transform.Find("GuideTankListPlate/HunterInfoLabel").GetComponent<UILabel>();
        label_infoBtnDestroyer = transform.Find("GuideTankListPlate/DestroyerInfoLabel").GetComponent<UILabel>();


        // Runs after tankPlate and label_TankInfo are found, because the attacker list spawns the
        // first model and fills the info label.
        SetGuideTankList_Attacker();     
        SetGuideTankList_Hunter();      
        SetGuideTankList_Destroyer();

        // Index 1 is the attacker tab, matching the model that the attacker list has just spawned.
        ResetButtonLabelColor(1);
        ResetInfoLabelAndScrollView(1);

        // Same delayed forward tween an icon click uses, so the first model rises and the blocking
        // panel is hidden through PlateDownAniEnd.
        Invoke("PlateUpAniEnd_delay", 0.3f);
    }


    void SetUI_Button() {
        // Each button is found through its BoxCollider, so a missing collider throws here. Each
        // one gets its own click handler plus the shared press effect.
        button_Back = transform.Find("Button_Back").GetComponent<BoxCollider>().gameObject; UIEventListener.Get(button_Back).onClick = OnButton_Back; UIEventListener.Get(button_Back).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        button_attacker = transform.Find("GuideTankListPlate/ButtonAttacker").GetComponent<BoxCollider>().gameObject; UIEventListener.Get(button_attacker).onClick = OnButtonAttacker; UIEventListener.Get(button_attacker).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        button_hunter = transform.Find("GuideTankListPlate/ButtonHunter").GetComponent<BoxCollider>().gameObject; UIEventListener.Get(button_hunter).onClick = OnButtonHunter; UIEventListener.Get(button_hunter).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        button_destroyer = transform.Find("GuideTankListPlate/ButtonDestroyer").GetComponent<BoxCollider>().gameObject; UIEventListener.Get(button_destroyer).onClick = OnButtonDestroyer; UIEventListener.Get(button_destroyer).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
    }


    /// <summary>
    /// Greys all three tab labels, then colours the one at onBtnIndex (1 green, 2 blue, 3 orange).
    /// Any other index leaves all three grey.
    /// </summary>
    void ResetButtonLabelColor(int onBtnIndex) {
        label_BtnAttacker.color = new Color(0.35f,0.35f,0.35f,1);
        label_BtnHunter.color = new Color(0.35f,0.35f,0.35f,1);
        label_BtnDestroyer.color = new Color(0.35f,0.35f,0.35f,1);

        if(onBtnIndex == 1) {
            label_BtnAttacker.color = new Color(0.23f,0.96f,0);
        }
        else if (onBtnIndex == 2) {
            label_BtnHunter.color = new Color(0,0.7f,1);
        }        
        else if (onBtnIndex == 3) {
            label_BtnDestroyer.color = new Color(1,0.74f,0.11f);
        }       
    }


    /// <summary>
    /// Hides every list and info label, then shows the pair for onBtnIndex. An index outside 1 to 3
    /// leaves everything hidden and the background drag target unchanged.
    /// </summary>
    void ResetInfoLabelAndScrollView(int onBtnIndex) {
        scrollView_attacker.gameObject.SetActive(false);
        scrollView_hunter.gameObject.SetActive(false);
        scrollView_destroyer.gameObject.SetActive(false);        
        label_infoAttacker.gameObject.SetActive(false);
        label_infoBtnHunter.gameObject.SetActive(false);
        label_infoBtnDestroyer.gameObject.SetActive(false);

        if(onBtnIndex == 1) {
            scrollView_attacker.gameObject.SetActive(true);
            label_infoAttacker.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_attacker.GetComponent<UIScrollView>();
        }
        else if (onBtnIndex == 2) {
            scrollView_hunter.gameObject.SetActive(true);
            label_infoBtnHunter.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_hunter.GetComponent<UIScrollView>();
            
        }        
        else if (onBtnIndex == 3) {
            scrollView_destroyer.gameObject.SetActive(true);
            label_infoBtnDestroyer.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_destroyer.GetComponent<UIScrollView>();
        }       
    }


    void OnButtonAttacker(GameObject btnObj) {
        ResetButtonLabelColor(1);
        ResetInfoLabelAndScrollView(1);
    }


    void OnButtonHunter(GameObject btnObj) {
        ResetButtonLabelColor(2);
        ResetInfoLabelAndScrollView(2);
    }


    void OnButtonDestroyer(GameObject btnObj) {
        ResetButtonLabelColor(3);
        ResetInfoLabelAndScrollView(3);
    }


    void SetGuideTankList_Attacker() {
        int count = 0;
        // Walks the whole tank table and keeps only attacker entries, so icon order follows the
        // dictionary's enumeration order.
        foreach(var v in StaticDataManager.GetTankInfoDict()){
            if(v.Value.type != TANK_TYPE._ATTACKER){
                continue;
            }

            GameObject tankIcoObj = GameObject.Instantiate(resTankIconSlot) as GameObject;
            // The level label is hidden and InitTankIcon gets level 1, since guide icons show a
            // tank type rather than an owned tank.
            tankIcoObj.transform.Find("LevelLabel").gameObject.SetActive(false);
            grid_attacker.AddChild(tankIcoObj.transform);
            // Scale is set back to 1 after the grid has parented the icon.
            tankIcoObj.transform.localScale = new Vector3(1,1,1);
            tankIcoObj.GetComponent<TankIcon>().InitTankIcon(v.Key,1);//key = id 


            UIEventListener.Get(tankIcoObj).onClick = OnBtnTankGuideListIcon;
            UIEventListener.Get(tankIcoObj).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

            // The first attacker found becomes the initial selection: half-alpha icon, spawned
            // model and filled info label.
            if(count == 0) {
                tankIcoObj.GetComponent<UISprite>().color = new Color(1,1,1,0.5f);
                prevSelectedBtn = tankIcoObj;               
                
                Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref tankObj, tankPlate, "guide", v.Key, 0, true);
                SetGuideTankInfoLabel(v.Key);

                // Same track setup as in PlateUpAniEnd: both tracks at speed 1.5, with gear 2 on
                // the left and 1 on the right.
                tankObj.transform.Find("LeftTrack").GetComponent<MoveTrack>().speed = 1.5f;
                tankObj.transform.Find("LeftTrack").GetComponent<MoveTrack>().GearStatus = 2;
                tankObj.transform.Find("RightTrack").GetComponent<MoveTrack>().speed = 1.5f;
                tankObj.transform.Find("RightTrack").GetComponent<MoveTrack>().GearStatus = 1;
            }
            count++;
        }
    }


    void SetGuideTankList_Hunter() {
        // Unlike the attacker list, nothing here is preselected and no padding slots are added.
        foreach ( var v in StaticDataManager.GetTankInfoDict() ) {
            if(v.Value.type != TANK_TYPE._HUNTER){
                continue;
            }
            GameObject tankIcoObj = GameObject.Instantiate(resTankIconSlot) as GameObject;
            tankIcoObj.transform.Find("LevelLabel").gameObject.SetActive(false);
            grid_hunter.AddChild(tankIcoObj.transform);
            tankIcoObj.transform.localScale = new Vector3(1,1,1);
            tankIcoObj.GetComponent<TankIcon>().InitTankIcon(v.Key,1);//key = id 

            UIEventListener.Get(tankIcoObj).onClick = OnBtnTankGuideListIcon;
            UIEventListener.Get(tankIcoObj).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        }
    }


    void SetGuideTankList_Destroyer() {
        int count = 0;
        foreach ( var v in StaticDataManager.GetTankInfoDict() ) {
            if(v.Value.type != TANK_TYPE._DESTROYER){
                continue;
            }
            count++;
            GameObject tankIcoObj = GameObject.Instantiate(resTankIconSlot) as GameObject;
            tankIcoObj.transform.Find("LevelLabel").gameObject.SetActive(false);
            grid_destroyer.AddChild(tankIcoObj.transform);
            tankIcoObj.transform.localScale = new Vector3(1,1,1);
            tankIcoObj.GetComponent<TankIcon>().InitTankIcon(v.Key,1);//key = id 

            UIEventListener.Get(tankIcoObj).onClick = OnBtnTankGuideListIcon;
            UIEventListener.Get(tankIcoObj).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        }

        // Pads the destroyer grid to four slots. For example, 2 destroyers add 2 blank icons, and
        // 4 or more add none.
        for(int i = count; i < 4; i++){
            GameObject tankIcoObj = GameObject.Instantiate(resTankIconSlot) as GameObject;
            grid_destroyer.AddChild(tankIcoObj.transform);
            tankIcoObj.transform.localScale = new Vector3(1,1,1);
            // Blank slots are fully transparent, have no click listener and never call
            // InitTankIcon, so they cannot be selected.
            tankIcoObj.GetComponent<UISprite>().color = new Vector4(1,1,1,0);

        }
    }


    void SetGuideTankInfoLabel(int tankID) {
        // Text layout: name and type name on one line, then attack, defence and HP values, a blank
        // line, and the guide description. Each label word comes from the localisation table.
        TankDB.TankInfo tankInfo = StaticDataManager.GetTankInfo(tankID, true);

        label_TankInfo.text = StaticDataManager.GetTxtLocalizeInfo(tankInfo.name).txt +"  "+ Immortal<UI_Eff>.instance.GetTankTypeName(tankInfo.type)
                                + "\n"+  StaticDataManager.GetTxtLocalizeInfo("ATTACK_PWR").txt +" " + tankInfo.atk
                                +"  "+ StaticDataManager.GetTxtLocalizeInfo("DEFENCE_PWR").txt +" " + tankInfo.def
                                +"  "+ StaticDataManager.GetTxtLocalizeInfo("HP_PWR").txt +" " + tankInfo.hp
                                + "\n\n" + StaticDataManager.GetTxtLocalizeInfo(tankInfo.description_dogam).txt;
    }


    void RemoveTankObj() {
        if(tankObj == null) {
            return;
        }
        // The reference is also cleared, so the spawn call that follows always gets tankObj as
        // null.
        Destroy(tankObj);
        tankObj = null;
    }


    void OnBtnTankGuideListIcon(GameObject btnObj) {
        blockingPanel.SetActive(true);
        SoundManager.instance.PlayEffSound("eff1");
        // The old icon is restored to full alpha before the new one is dimmed, so clicking the
        // same icon again still ends half-transparent.
        prevSelectedBtn.GetComponent<UISprite>().color = new Color(1,1,1,1);
        btnObj.GetComponent<UISprite>().color = new Color(1,1,1,0.5f);
        prevSelectedBtn = btnObj;
        
        // Replaces the finish callback left by the forward play, so that the reverse run triggers
        // PlateUpAniEnd. The method is bound by its string name, so renaming it breaks the chain.
        platePillar.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this, "PlateUpAniEnd"));        
        platePillar.GetComponent<TweenPosition>().PlayReverse();
    }


    void PlateUpAniEnd() {
        // The forward play is scheduled first, so it starts 0.3 s after the reverse ends while the
        // model is swapped now.
        Invoke("PlateUpAniEnd_delay", 0.3f);

        RemoveTankObj();
        // The model ID comes from the clicked icon, which the click handler has just stored in
        // prevSelectedBtn.
        int modelID = prevSelectedBtn.GetComponent<TankIcon>().GetTankModelID();
        Immortal<UI_Eff>.instance.SpawnTankAtAnchor(ref tankObj, tankPlate, "guide", modelID, 0, true);
        SetGuideTankInfoLabel(modelID);

        tankObj.transform.Find("LeftTrack").GetComponent<MoveTrack>().speed = 1.5f;
        tankObj.transform.Find("LeftTrack").GetComponent<MoveTrack>().GearStatus = 2;
        tankObj.transform.Find("RightTrack").GetComponent<MoveTrack>().speed = 1.5f;
        tankObj.transform.Find("RightTrack").GetComponent<MoveTrack>().GearStatus = 1;
    }


    void PlateUpAniEnd_delay() {
        platePillar.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this, "PlateDownAniEnd"));
        // Rebinds the finish callback to PlateDownAniEnd before playing forward, ending the cycle
        // that unblocks input.
        platePillar.GetComponent<TweenPosition>().PlayForward();
    } 


    void PlateDownAniEnd() {
        blockingPanel.SetActive(false);
    }


    void OnButton_Back(GameObject btnObj){
        SoundManager.instance.PlayEffSound("eff1");
        // Plays the click sound, then leaves for the "Deploy" scene.
        CrossCtl.instance.GoOtherScene("Deploy");
    }
}
