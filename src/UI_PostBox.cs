/*
 * Runs a mailbox popup with four tabbed lists, numbered 0 gift, 1 fuel, 2 medal and 3 wait. Awake
 * wires the close button and the tabs, loads the slot prefab, finds the four scroll views and
 * grids, and fills each grid once from the cached post list for its type. It then shows type 0. A
 * tab click only switches which grid is visible and which scroll view the background drag drives.
 * The lists are not rebuilt while the object lives, because closing only deactivates it and Awake
 * runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_PostBox : MonoBehaviour {

    private GameObject btn_Close;
    private GameObject resPostListSlot;
    private GameObject tab_Gift;
    private GameObject tab_Fuel;
    private GameObject tab_Medal;
    private GameObject tab_Wait;
    TweenScale backBoardAni;
    /// <summary>
    /// Drag area on PopupBox whose target scroll view is swapped on each tab change, so dragging
    /// the background scrolls the visible list.
    /// </summary>
    UIDragScrollView scrollviewBgDrag;
    UIScrollView scrollView_Gift;
    UIScrollView scrollView_Fuel;
    UIScrollView scrollView_Medal;
    UIScrollView scrollView_Wait;
    UIGrid grid_Gift;
    UIGrid grid_Fuel;
    UIGrid grid_Medal;
    UIGrid grid_Wait;
    
    private void Awake() {
        btn_Close = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Button_Close", true).gameObject;
        UIEventListener.Get(btn_Close).onClick = OnButton_Close;
        UIEventListener.Get(btn_Close).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        tab_Gift = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Gift", true).gameObject;
        UIEventListener.Get(tab_Gift).onClick = OnTab_Gift;
        UIEventListener.Get(tab_Gift).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        tab_Fuel = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Fuel", true).gameObject;
        UIEventListener.Get(tab_Fuel).onClick = OnTab_Fuel;
        UIEventListener.Get(tab_Fuel).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        tab_Medal = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Medal", true).gameObject;
        UIEventListener.Get(tab_Medal).onClick = OnTab_Medal;
        UIEventListener.Get(tab_Medal).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;
        tab_Wait = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "Tab_Wait", true).gameObject;
        UIEventListener.Get(tab_Wait).onClick = OnTab_Wait;
        UIEventListener.Get(tab_Wait).onPress = Immortal<UI_Eff>.instance.OnBtnPressEff;

        // The prefab must be loaded before the SetPostList_Grid calls below, which instantiate one
        // copy of it per post.
        resPostListSlot = Resources.Load<GameObject>(GameDefine.UIPrefabPath + "PostListSlot");
        backBoardAni = transform.Find("PopupBox").GetComponent<TweenScale>();
        scrollviewBgDrag = transform.Find("PopupBox").GetComponent<UIDragScrollView>();
        scrollView_Gift = transform.Find("PopupBox/ScrollView_Gift").GetComponent<UIScrollView>();
        scrollView_Fuel = transform.Find("PopupBox/ScrollView_Fuel").GetComponent<UIScrollView>();
        scrollView_Medal = transform.Find("PopupBox/ScrollView_Medal").GetComponent<UIScrollView>();
        scrollView_Wait = transform.Find("PopupBox/ScrollView_Wait").GetComponent<UIScrollView>();
        grid_Gift = transform.FindChild("PopupBox/ScrollView_Gift/Grid").GetComponent<UIGrid>();
        grid_Fuel = transform.FindChild("PopupBox/ScrollView_Fuel/Grid").GetComponent<UIGrid>();
        grid_Medal = transform.FindChild("PopupBox/ScrollView_Medal/Grid").GetComponent<UIGrid>();
        grid_Wait = transform.FindChild("PopupBox/ScrollView_Wait/Grid").GetComponent<UIGrid>();


        // These type numbers must match the ones the tab handlers pass to ResetSelectScrollView
        // and the ones GetHasPostListDic uses.
        SetPostList_Grid(grid_Gift, 0);
        SetPostList_Grid(grid_Fuel, 1);
        SetPostList_Grid(grid_Medal, 2);
        SetPostList_Grid(grid_Wait, 3);

        // Starts on the gift tab, which also hides the other three grids that were just filled.
        ResetSelectScrollView(0);
    }
     
    private void OnTab_Gift(GameObject btnObj) {
        ResetSelectScrollView(0);
    }
    private void OnTab_Fuel(GameObject btnObj) {
        ResetSelectScrollView(1);
    }
    private void OnTab_Medal(GameObject btnObj) {
        ResetSelectScrollView(2);
    }
    private void OnTab_Wait(GameObject btnObj) {
        ResetSelectScrollView(3);
    }



    /// <summary>
    /// Grays every tab and hides every grid first, then restores only the one matching _type, so
    /// exactly one tab is highlighted at a time. A _type outside 0 to 3 leaves all tabs gray and
    /// all grids hidden, and it leaves the drag target unchanged.
    /// </summary>
    private void ResetSelectScrollView(int _type) {
        tab_Gift.GetComponent<UISprite>().GrayScale(true);
        tab_Fuel.GetComponent<UISprite>().GrayScale(true);
        tab_Medal.GetComponent<UISprite>().GrayScale(true);
        tab_Wait.GetComponent<UISprite>().GrayScale(true);
        grid_Gift.gameObject.SetActive(false);
        grid_Fuel.gameObject.SetActive(false);
        grid_Medal.gameObject.SetActive(false);
        grid_Wait.gameObject.SetActive(false);

        if (_type == 0) {
            tab_Gift.GetComponent<UISprite>().GrayScale(false);
            grid_Gift.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_Gift.GetComponent<UIScrollView>();
        } else if (_type == 1) {
            tab_Fuel.GetComponent<UISprite>().GrayScale(false);
            grid_Fuel.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_Fuel.GetComponent<UIScrollView>();
        } else if (_type == 2) {
            tab_Medal.GetComponent<UISprite>().GrayScale(false);
            grid_Medal.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_Medal.GetComponent<UIScrollView>();
        } else if (_type == 3) {
            tab_Wait.GetComponent<UISprite>().GrayScale(false);
            grid_Wait.gameObject.SetActive(true);
            scrollviewBgDrag.scrollView = scrollView_Wait.GetComponent<UIScrollView>();
        }

    }//ResetSelectScrollView().

    /// <summary>
    /// Only hides the panel, so the built slots and the current tab remain as they were for the
    /// next open.
    /// </summary>
    void OnButton_Close(GameObject btnObj) {
        gameObject.SetActive(false);
    }

    public void PanelOpenAni() {
        // Rewinding first makes each open replay the tween from its start, rather than from where
        // the last run stopped.
        backBoardAni.ResetToBeginning();
        backBoardAni.PlayForward();
    }//PanelOpenAni().

    /// <summary>
    /// 우편함에 존재하고 있는 캐쉬를 사용하여 리스트화 해주는 함수
    /// </summary>
    private void SetPostList_Grid(UIGrid _grid, int _type) {
        // Builds one slot per entry of the dictionary for this type. An empty dictionary leaves
        // the grid with no slots, and Reposition still runs.
        foreach (KeyValuePair<string, HasPostList.HasPostInfo> post in InstanceDataManager.GetHasPostListDic(_type)) {
            GameObject obj = Instantiate(resPostListSlot) as GameObject;

            _grid.AddChild(obj.transform);
            // Sets the slot to unit scale after it has been parented under the grid.
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            // The slot receives the post data together with the same type number as the list it
            // sits in.
            obj.GetComponent<PostListSlot>().SetPostData(post.Value, _type);
            
            if (post.Value._new == 1) {
                obj.name = "1"; //처음 설정 해줄 때만 새로운 우편으로 정렬할 수 있게 함.
            } else {
                obj.name = "2";
            }
        }
        // Lays out the children once, after all the slots have been added, rather than once per
        // slot.
        _grid.Reposition();
    }//SetPostList_Grid().

    /// <summary>
    /// Removes the given slot from the gift grid and then lays that grid out again.
    /// </summary>
    public void RemovePostSlot( GameObject _slotObj ) {
        grid_Gift.RemoveChild(_slotObj.transform);
        grid_Gift.Reposition();
    }

}//Class_end.
