using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The lobby's list of owned tanks. A tank picked here is placed by DeployCtl on the next empty tile
/// tapped. Deployed tanks are greyed, the raised tile shows its release button ("ReleaseBtn" + tile),
/// and each slot (named by the tank's birthID) has a "LockBtn" that keeps the tank from being used
/// up as build-up material.
/// </summary>
public class TankListPlate : MonoBehaviour
{
	private static TankListPlate Instance = null;
	public static TankListPlate instance
	{
		get
		{
			if( null == Instance ){
				Instance = GameObject.FindObjectOfType (typeof(TankListPlate)) as TankListPlate;
				if( null == Instance ){
					Instance = new GameObject("TankListPlate").AddComponent<TankListPlate>();
				}
			}
			return Instance;
		}
	}

	private UIGrid grid;
	private UIScrollView scrollView;
	private GameObject resTankIconSlot;

	private GameObject[] releaseBtn = new GameObject[GameDefine.MaxBattleMember];

	// birthID -> list slot
	private Dictionary<int, GameObject> slotDic = new Dictionary<int, GameObject>();

	private GameObject selectedSlot;
	private int selectedTankID = -1;

	void Awake()
	{
		resTankIconSlot = Resources.Load(GameDefine.UIPrefabPath + "TankIcon") as GameObject;
		scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
		grid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();

		for(int i=0; i<releaseBtn.Length; i++)
		{
			releaseBtn[i] = UIHelper.GetComponentInChildren<BoxCollider>(gameObject, "ReleaseBtn" + i, true).gameObject;
			UIEventListener.Get(releaseBtn[i]).onClick = OnBtnRelease;
			UIEventListener.Get(releaseBtn[i]).onPress = UI_Eff.instance.OnBtnPressEff;
			releaseBtn[i].SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the list, highest level first (sortType 0, the garage's level order; the lobby asks
	/// for no other). The slots are added in that order, so the grid must keep it.
	/// </summary>
	public void ResetTankListSlot(int sortType)
	{
		foreach(Transform child in grid.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		grid.transform.DetachChildren();
		slotDic.Clear();
		selectedSlot = null;
		selectedTankID = -1;

		List<HasTankList.HasTankInfo> tankList = new List<HasTankList.HasTankInfo>(InstanceDataManager.GetHasTankDict().Values);
		tankList.Sort(delegate(HasTankList.HasTankInfo a, HasTankList.HasTankInfo b)
		{
			int order = b.lv - a.lv;
			return order != 0 ? order : a.birthID - b.birthID;
		});

		foreach(HasTankList.HasTankInfo hasTankInfo in tankList)
		{
			GameObject slot = Instantiate(resTankIconSlot) as GameObject;
			slot.name = string.Empty + hasTankInfo.birthID;
			grid.AddChild(slot.transform);
			slot.transform.localScale = new Vector3(1f, 1f, 1f);
			slot.GetComponent<TankIcon>().InitTankIcon(hasTankInfo, StaticDataManager.GetTankInfo(hasTankInfo.birthID, false));
			UIEventListener.Get(slot).onClick = OnBtnTankListSlot;
			UIEventListener.Get(slot).onPress = UI_Eff.instance.OnBtnPressEff;

			GameObject lockBtn = UIHelper.GetComponentInChildren<BoxCollider>(slot, "LockBtn", true).gameObject;
			UIEventListener.Get(lockBtn).onClick = OnBtnResLock;
			UIEventListener.Get(lockBtn).onPress = UI_Eff.instance.OnBtnPressEff;

			slotDic.Add(hasTankInfo.birthID, slot);
		}

		SetDeployMarks();
		grid.Reposition();
	}

	/// <summary>
	/// A tank not yet deployed becomes the one to place (and any raised tile is lowered first, or the
	/// next tile tap would move that tile's tank instead). A deployed tank is not placed twice: its
	/// tile is raised, showing its release button.
	/// </summary>
	private void OnBtnTankListSlot(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		int birthID = btnObj.GetComponent<TankIcon>().GetTankBirthID();
		int tilePos = System.Array.IndexOf(Singleton<EntryManager>.instance.GetBattleMember(), birthID);
		if(tilePos != -1)
		{
			DeployCtl.instance.CurrentStation_Up(tilePos);
			SetSlotSelectFromDeploy(birthID);
			selectedTankID = -1;
			return;
		}

		DeployCtl.instance.CurrentStation_Up(-1);
		PrevSelectedSlotColorChange();
		selectedSlot = btnObj;
		selectedTankID = birthID;
		SelectedSlot_ColorChange();

		// Tutorial 1: the tank is picked, the next step points at a tile (DeployCtl goes on to step 6).
		if(InstanceDataManager.userAccountData.scenarioStep == 1 && InstanceDataManager.tutorial_Step == 4)
		{
			GameObject.Find("UI_Lobby").transform.Find("Tutorial1_Step4(Clone)").gameObject.SetActive(false);

			GameObject tutorialObj = Instantiate(Resources.Load(GameDefine.TutorialPrefabPath + "Tutorial1_Step5")) as GameObject;
			tutorialObj.transform.parent = transform;
			tutorialObj.transform.localPosition = new Vector3(0, 0, 0);
			tutorialObj.transform.localScale = new Vector3(1, 1, 1);

			InstanceDataManager.tutorial_Step = 5;
		}
	}

	/// <summary>
	/// Toggles the tank's resource lock here at once; DeployCtl's TANK_RES_LOCK_RPL lifts the block.
	/// </summary>
	private void OnBtnResLock(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		Transform slot = btnObj.transform.parent;
		HasTankList.HasTankInfo hasTankInfo = InstanceDataManager.GetHasTankInfo(slot.GetComponent<TankIcon>().GetTankBirthID());
		hasTankInfo.resLock = (hasTankInfo.resLock == 1) ? 0 : 1;
		slot.Find("LockImg").gameObject.SetActive(hasTankInfo.resLock == 1);

		JSONClass json = new JSONClass();
		json.Add("cmd", "TANK_RES_LOCK_REQ");
		json.Add("birthID", string.Empty + hasTankInfo.birthID);
		json.Add("resLock", string.Empty + hasTankInfo.resLock);
		CrossCtl.instance.sendMessageToServer(json.ToString());

		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetBlockingPanelEnable(true);
	}

	private void OnBtnRelease(GameObject btnObj)
	{
		SoundManager.instance.PlayEffSound("eff1");

		DeployCtl.instance.ReleaseDeployTank(int.Parse(btnObj.name.Replace("ReleaseBtn", string.Empty)));
		// Lowers the raised tile, which also hides this button.
		DeployCtl.instance.CurrentStation_Up(-1);
		PrevSelectedSlotColorChange();
		SetDeployMarks();
		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetLimitLabel();
	}

	public void AllTankRelease()
	{
		DeployCtl.instance.CurrentStation_Up(-1);
		for(int i=0; i<GameDefine.MaxBattleMember; i++)
		{
			DeployCtl.instance.ReleaseDeployTank(i);
		}
		PrevSelectedSlotColorChange();
		SetDeployMarks();
		GameObject.Find("UI_Lobby").GetComponent<UI_Lobby>().SetLimitLabel();
	}

	public void ReleaseBtnSetActive(int tilePos, bool on)
	{
		releaseBtn[tilePos].SetActive(on);
	}

	private void SetDeployMarks()
	{
		int[] battleMember = Singleton<EntryManager>.instance.GetBattleMember();
		foreach(KeyValuePair<int, GameObject> kv in slotDic)
		{
			kv.Value.GetComponent<UISprite>().GrayScale(System.Array.IndexOf(battleMember, kv.Key) != -1);
		}
	}

	/// <summary>
	/// Moves the highlight to the slot of the tank standing on the tapped tile, and refreshes the
	/// deployed marks (the tank may have just been placed). The tank is not picked for placing.
	/// </summary>
	public void SetSlotSelectFromDeploy(int hasTankBirthID)
	{
		PrevSelectedSlotColorChange();
		SetDeployMarks();
		if(slotDic.ContainsKey(hasTankBirthID))
		{
			selectedSlot = slotDic[hasTankBirthID];
		}
		SelectedSlot_ColorChange();
	}

	public void PrevSelectedSlotColorChange()
	{
		if(selectedSlot != null)
		{
			selectedSlot.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		}
		selectedSlot = null;
	}

	/// <summary>
	/// The selected slot is shown at half alpha, as the guide marks its pick.
	/// </summary>
	public void SelectedSlot_ColorChange()
	{
		if(selectedSlot != null)
		{
			selectedSlot.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	/// <summary>
	/// birthID of the tank picked for placing, -1 when none.
	/// </summary>
	public int GetSelectedSlot_TankID()
	{
		return selectedTankID;
	}

	public void SetSelectedSlot_TankID_release()
	{
		selectedTankID = -1;
	}

	public void ScrollviewDragOff()
	{
		scrollView.enabled = false;
	}
}
