/*
 * Shows a gift or reward popup whose content depends on Config.CurrentAwardType, and runs the
 * purchases started from it. ShowAward is the entry point: it skips some award types, picks the
 * Award or FirstAward panel, and calls LoadAward, which first hides every panel, girl and moto
 * child through Init and then turns on and fills only what the current type needs. The buy buttons
 * start a payment with PayFor, naming a handler method of this class by string. Each handler reads
 * the "result" code from a JSON string, and on "0" a success handler unlocks a moto, sets
 * Config.successBuyMotoIndex and successBuyMoto, and writes a slot of awardList before closing.
 * Most closing paths go through onClickCloseButton, which resets the test-drive tag and, for
 * AcceptedSuccess, clears the success state before hiding the object.
 */
using UnityEngine;
using System.Text;
using System;
using SFJSONObjectExt;

public class PageAward : UIPageBase {
	/// <summary>
	/// Filled by LoadAward's gift branch from the saved AwardValue string split on '#'. The success
	/// handlers write "1" into indexes 0 to 4, so the stored string must split into enough parts
	/// for the index used.
	/// </summary>
	private string[] awardList;
	/// <summary>
	/// Set by LoadAward when the just-bought moto is already at level 5 or above, which keeps
	/// ShowAward from activating the page. ShowAward resets it on each call.
	/// </summary>
	private bool skipShow = false;
	/// <summary>
	/// Either the Award or the FirstAward child, chosen in ShowAward. LoadAward uses it without
	/// checking, so ShowAward must assign it first.
	/// </summary>
	private GameObject awardPanel;
	/// <summary>
	/// Holds the product parsed from the clicked button's name, because payResult receives only the
	/// result string.
	/// </summary>
	private ProductType curBtnType;

	void Awake() {
		// Every button is found by child path. If a child is renamed, FindChild returns null and
		// the .gameObject access throws.
		UIEventListener.Get(transform.FindChild("Award/BuyButton").gameObject).onClick = onClickBuyButton;
		UIEventListener.Get(transform.FindChild("Award/CloseButton").gameObject).onClick = onClickCloseButton;
		
		UIEventListener.Get(transform.FindChild("FirstAward/CloseButton").gameObject).onClick = onClickCloseButton;
		// onPropBuyButton parses this GameObject's name, "Product7", into a ProductType, so
		// renaming the object changes the product that is bought.
		UIEventListener.Get(transform.FindChild("FirstAward/PropButton/Product7").gameObject).onClick = onPropBuyButton;
		
		UIEventListener.Get(transform.FindChild("TipMessage/CloseButton").gameObject).onClick = OnTipMsgClose;
		UIEventListener.Get(transform.FindChild("TipMessage/RefitButton").gameObject).onClick = OnRefitClose;
	}
	//领取当前奖励（返回从PageSuccess页面调用）
	private void AwardRefresh() {
		// Only closes the page. The success handlers call it after setting successBuyMoto and
		// successBuyMotoIndex, and those values outlive the close.
		onClickCloseButton(null);
	}
	//按钮页面关闭回调
	private void callbackClose(ProductType pt){
		// Ignores pt. Failed and cancelled gift payments both end here.
		onClickCloseButton(null);
	}
	//每次领取奖励顺序递增显示女郎
	int GetGirlIndex() {
		// Cycles through 1 to 5 and advances on every call, for example 3 gives 4 and 5 wraps to
		// 1. A starting value of 0 gives 1 first. LoadAward calls it once per display.
		if(Config.girlIndex != 5)
			Config.girlIndex ++;
		else
			Config.girlIndex = 1;
		return Config.girlIndex;
	}

	//初始化界面
	void Init() {
		// Hides all three panels and all of their girl and moto children, so nothing shown for an
		// earlier award type stays visible. The chosen panel is shown again at the end of
		// LoadAward.
		transform.FindChild ("Award").gameObject.SetActive (false);
		transform.FindChild ("TipMessage").gameObject.SetActive (false);
		transform.FindChild ("FirstAward").gameObject.SetActive (false);
		
		transform.FindChild("Award/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl5").gameObject.SetActive(false);
		
		transform.FindChild("TipMessage/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl5").gameObject.SetActive(false);
		
		transform.FindChild("FirstAward/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl5").gameObject.SetActive(false);
		
		transform.FindChild("TipMessage/Moto/Moto1").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto2").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto3").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto4").gameObject.SetActive(false);
	}
	
	// 货物界面内容刷新
	private void LoadAward()
	{
		Init ();
		//购买成功
		if (Config.CurrentAwardType == AwardType.AcceptedSuccess) {
			// Moto children are numbered one lower than successBuyMotoIndex, so an index of 4
			// shows Moto3. The message is built from the localized "MotoName4" with its spaces
			// removed.
			awardPanel.transform.FindChild("Girls/Girl"+GetGirlIndex()).gameObject.SetActive(true);
			awardPanel.transform.FindChild("Moto/Moto"+(Config.successBuyMotoIndex-1)).gameObject.SetActive(true);
			awardPanel.transform.FindChild("CenterLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("AcceptedMsg"),Localization.Localize("MotoName"+Config.successBuyMotoIndex).Replace(" ",String.Empty));
			// Motos is zero-based, so successBuyMotoIndex-1 selects the bought moto. At level 5 or
			// above there is nothing to upgrade: the success state is cleared and the method
			// returns before awardPanel is activated.
			if(GameConfig.Motos[Config.successBuyMotoIndex-1].Level >= 5) {
				Config.successBuyMoto = false;
				Config.successBuyMotoIndex = -1;
				skipShow = true;
				return;
			}
		}else{
			// The gift types swap Info and SuitBG2 for Prop. The Super block further down reverses
			// this.
			if(Config.CurrentAwardType != AwardType.FirstPay) {
				awardPanel.transform.FindChild("Info").gameObject.SetActive(false);
				awardPanel.transform.FindChild("SuitBG2").gameObject.SetActive(false);
				awardPanel.transform.FindChild("Prop").gameObject.SetActive(true);
			}
			// priceList starts hidden, and each type block below turns it back on when it matches.
			awardPanel.transform.FindChild("priceList").gameObject.SetActive(false);

			awardPanel.transform.FindChild("Girls/Girl"+GetGirlIndex()).gameObject.SetActive(true);
			awardList = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString()).Split('#');
			//首次购买页面文字添加
			if(Config.CurrentAwardType == AwardType.FirstPay) {
				// For FirstPay, the prices come from Product7, the same product the FirstAward
				// prop button buys. The counts come from Config.AwardList indexes 0 to 2, the
				// amounts that successCallback adds on the first purchase.
				awardPanel.transform.FindChild ("Product/Line1/P1").GetComponent<UISprite>().spriteName = "icon_jiangli_best";
				awardPanel.transform.FindChild ("Product/Line1/P2").GetComponent<UISprite>().spriteName = "icon_jiangli_best";
				awardPanel.transform.FindChild ("priceList/Pro1/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"),GameConfig.Products[ProductType.Product7].PrePrice);
				awardPanel.transform.FindChild ("priceList/Pro1/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"),GameConfig.Products[ProductType.Product7].Price);

				awardPanel.transform.FindChild ("Moto").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("priceList").gameObject.SetActive(true);
				//首次补偿
				awardPanel.transform.FindChild ("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x"+Config.AwardList[0].ToString();
				awardPanel.transform.FindChild ("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x"+Config.AwardList[1].ToString();
				awardPanel.transform.FindChild ("PropCount/MissileCount").GetComponent<UILabel>().text = "x"+Config.AwardList[2].ToString();
			}else{
				// Every non-FirstPay type hides Moto1 and shows BuyButton.
				awardPanel.transform.FindChild ("Moto/Moto1").gameObject.SetActive(false);
				awardPanel.transform.FindChild("BuyButton").gameObject.SetActive(true);
			}
			// The type blocks are separate ifs. Each one that does not match hides its own Moto
			// child, so only the matching type's moto stays visible.
			if(Config.CurrentAwardType == AwardType.Good) {
				//押金货礼包文字
				awardPanel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("GoodAwardInfo");
				awardPanel.transform.FindChild("priceList").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Moto/Moto2").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftBeginner].Name;
				awardPanel.transform.FindChild ("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"),GameConfig.Products[ProductType.GiftBeginner].PrePrice);
				awardPanel.transform.FindChild ("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"),GameConfig.Products[ProductType.GiftBeginner].Price);
				awardPanel.transform.FindChild ("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftBeginner].NitrogenCount.ToString();
				awardPanel.transform.FindChild ("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftBeginner].InvincibleCount.ToString();
				awardPanel.transform.FindChild ("PropCount/MissileCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftBeginner].MissileCount.ToString();
			}else{
				awardPanel.transform.FindChild ("Moto/Moto2").gameObject.SetActive(false);
			}
			if(Config.CurrentAwardType == AwardType.Better) {
				//突破礼包文字
				awardPanel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BetterAwardInfo");
				awardPanel.transform.FindChild("priceList").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Moto/Moto3").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftMiddle].Name;
				awardPanel.transform.FindChild ("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"),GameConfig.Products[ProductType.GiftMiddle].PrePrice);
				awardPanel.transform.FindChild ("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"),GameConfig.Products[ProductType.GiftMiddle].Price);
				awardPanel.transform.FindChild ("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftMiddle].NitrogenCount.ToString();
				awardPanel.transform.FindChild ("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftMiddle].InvincibleCount.ToString();
				awardPanel.transform.FindChild ("PropCount/MissileCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftMiddle].MissileCount.ToString();
			}else{
				awardPanel.transform.FindChild ("Moto/Moto3").gameObject.SetActive(false);
			}
			if(Config.CurrentAwardType == AwardType.Best) {
				awardPanel.transform.FindChild("priceList").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Moto/Moto4").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BestAwardInfo");
				awardPanel.transform.FindChild ("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSuper].Name;
				awardPanel.transform.FindChild ("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"),GameConfig.Products[ProductType.GiftSuper].PrePrice);
				awardPanel.transform.FindChild ("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"),GameConfig.Products[ProductType.GiftSuper].Price);
				awardPanel.transform.FindChild ("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSuper].NitrogenCount.ToString();
				awardPanel.transform.FindChild ("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSuper].InvincibleCount.ToString();
				awardPanel.transform.FindChild ("PropCount/MissileCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSuper].MissileCount.ToString();
				// The CenterLabel text set just above is replaced here by one of two texts,
				// depending on whether the test drive was tagged by a purchase.
				if(Config.TestDriveTag == Config.TagStatus.TagByPurchase) {
					// 买光激光车作试驾文字
					awardPanel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("TestDriveDescByPurchase");
				}else {
					//三合一礼包文字
					awardPanel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BestAwardInfo");
				}
			}else{
				awardPanel.transform.FindChild ("Moto/Moto4").gameObject.SetActive(false);
			}
			// Super reuses Moto3. This block must stay after the Better block, because Better's
			// else hides Moto3 when the type is not Better.
			if(Config.CurrentAwardType == AwardType.Super){
				//超值礼包文字
				awardPanel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("SuperAwardInfo");
				awardPanel.transform.FindChild("SuitBG2").gameObject.SetActive(true);
				awardPanel.transform.FindChild("Prop").gameObject.SetActive(false);
				awardPanel.transform.FindChild("PropCount").gameObject.SetActive(false);
				awardPanel.transform.FindChild("priceList").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Moto/Moto3").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Moto/Moto3/Send").gameObject.SetActive(true);
				awardPanel.transform.FindChild ("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSilver].Name;
				awardPanel.transform.FindChild ("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"),GameConfig.Products[ProductType.GiftSilver].PrePrice);
				awardPanel.transform.FindChild ("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"),GameConfig.Products[ProductType.GiftSilver].Price);
				awardPanel.transform.FindChild ("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSilver].NitrogenCount.ToString();
				awardPanel.transform.FindChild ("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSilver].InvincibleCount.ToString();
				awardPanel.transform.FindChild ("PropCount/MissileCount").GetComponent<UILabel>().text = "x"+GameConfig.Products[ProductType.GiftSilver].MissileCount.ToString();
			}else{
				// The Send marker on Moto3 shows only for Super.
				awardPanel.transform.FindChild ("Moto/Moto3/Send").gameObject.SetActive(false);
			}
		}
		awardPanel.SetActive (true);
	}

	//返回键触发监听
	protected override bool OnBack() {
		// The back key follows the same close path as the close button.
		onClickCloseButton(null);
		return true;
	}
	//最贵礼包支付成功回调（返回PageSuccess）
	void OnBestSuccess(ProductType pt) {
		// Motos[4] pairs with a successBuyMotoIndex of 5, because that index is one-based. This
		// writes awardList slot 3.
		GameConfig.Motos[4].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 4;
		Config.successBuyMotoIndex = 5;
		Config.successBuyMoto = true;
		awardList[3] = "1";
		AwardRefresh();
	}
	//突破礼包支付成功回调（返回PageSuccess）
	void OnBetterSuccess(ProductType pt) {
		// Unlocks and selects Motos[3], records the one-based index 4, and writes awardList slot
		// 2.
		GameConfig.Motos[3].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 3;
		Config.successBuyMotoIndex = 4;
		Config.successBuyMoto = true;
		awardList[2] = "1";
		AwardRefresh();
	}
	// Event：BuyButton点击
	private void onClickBuyButton(GameObject button){
		// Every click first loads all moto resources and hides them, whichever branch follows.
		LoadResourcesMoto.GetAllMoto();
		LoadResourcesMoto.SetShow(false);

		//首次充值跳转商店
		if (Config.CurrentAwardType == AwardType.FirstPay) {
			UISwitcher.SwitchPage(UIPageName.Page18StorePage);
			gameObject.SetActive(false);
		} else if(Config.CurrentAwardType == AwardType.Good){
			YijiePayInternal.PayFor("0","PageAward","payResult1");
		} else if(Config.CurrentAwardType == AwardType.Better){
			YijiePayInternal.PayFor("1","PageAward","payResult3");
		} else if(Config.CurrentAwardType == AwardType.Super){
			YijiePayInternal.PayFor("2","PageAward","payResult2");
		}
	}
	//激光车成功回调
	private void payResult1(string result) {
		// A "result" of "0" credits the product with Success() before OnGoodSuccess runs. "1" and
		// "2" close the page. Any other code does nothing and leaves the page open.
		SFJSONObject json=new SFJSONObject(result);
		string resultCode = (string)json.get ("result");
		
		if (resultCode == "0") {
			GameConfig.Products[ProductType.GiftBeginner].Success();
			OnGoodSuccess(ProductType.GiftBeginner);
		}else if (resultCode == "1") {
			//失败回调赛车
			callbackClose(ProductType.GiftBeginner);
		} else if (resultCode == "2") {
			//取消回调赛车
			callbackClose(ProductType.GiftBeginner);
		}
	}
	//加特林成功回调
	private void payResult2(string result) {
		// Same pattern as payResult1, for GiftSilver with OnSuperSuccess.
		SFJSONObject json=new SFJSONObject(result);
		string resultCode = (string)json.get ("result");
		
		if (resultCode == "0") {
			GameConfig.Products[ProductType.GiftSilver].Success();
			OnSuperSuccess(ProductType.GiftSilver);
		}else if (resultCode == "1") {
			//失败回调
			callbackClose(ProductType.GiftSilver);
		} else if (resultCode == "2") {
			//取消回调
			callbackClose(ProductType.GiftSilver);
		}
	}

	//突破礼包支付回调
	private void payResult3(string result) {
		// Handles the result like payResult2: on "0" it also credits GiftSilver and runs
		// OnSuperSuccess.
		SFJSONObject json=new SFJSONObject(result);
		string resultCode = (string)json.get ("result");
		
		if (resultCode == "0") {
			GameConfig.Products[ProductType.GiftSilver].Success();
			OnSuperSuccess(ProductType.GiftSilver);
		}else if (resultCode == "1") {
			//失败回调
			callbackClose(ProductType.GiftSilver);
		} else if (resultCode == "2") {
			//取消回调
			callbackClose(ProductType.GiftSilver);
		}
	}

	// Event：CloseButton点击
	private void onClickCloseButton(GameObject button)
	{
		// Resetting a purchase-tagged test drive means the next Best display uses BestAwardInfo.
		// For award types other than AcceptedSuccess, successBuyMoto and successBuyMotoIndex
		// survive the close.
		if(Config.TestDriveTag == Config.TagStatus.TagByPurchase) {
			Config.TestDriveTag = Config.TagStatus.TagByNormal;
		}
		if(Config.CurrentAwardType == AwardType.AcceptedSuccess) {
			Config.successBuyMoto = false;
			Config.successBuyMotoIndex = -1;
		}
		gameObject.SetActive(false);
	}
	
	void OnDisable()
	{		
		// Pairs with OnEnable, so the back-key hook follows the object's active state through
		// every SetActive call in this class.
		unhookBackKey();
	}
	
	void OnEnable()
	{
		hookBackKey();
	}
	//押金货礼包支付成功回调（返回PageSuccess）
	void OnGoodSuccess(ProductType pt) {
		// Guarded by IsNewPurchased, so the ShowGoodAward entry on the sibling Page3ShowPage is
		// hidden once. Unlocks Motos[2] with the one-based index 3.
		if(!PlayerGameStatusSys.IsNewPurchased) {
			PlayerGameStatusSys.IsNewPurchased = true;
			transform.parent.FindChild("Page3ShowPage/ShowGoodAward").gameObject.SetActive(false);
		}
		GameConfig.Motos[2].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 2;
		Config.successBuyMotoIndex = 3;
		Config.successBuyMoto = true;
		awardList[1] = "1";
		AwardRefresh();
	}
	//道具服购买
	private void onPropBuyButton(GameObject button) {
		// Enum.Parse turns "Product7" into ProductType.Product7, and throws if the name is not a
		// member of the enum.
		curBtnType = (ProductType)Enum.Parse(typeof(ProductType), button.name);
		YijiePayInternal.PayFor("9","PageAward","payResult");
	}
	//道具回调函数
	private void payResult(string result) {
		// Only "0" credits curBtnType and calls successCallback. Failure, cancel and any other
		// code leave the page open.
		SFJSONObject json=new SFJSONObject(result);
		string resultCode = (string)json.get ("result");
		
		if (resultCode == "0") {
			GameConfig.Products[curBtnType].Success();
			successCallback(curBtnType);
		}else if (resultCode == "1") {
			//失败回调
			return;
		} else if (resultCode == "2") {
			//取消回调
			return;
		}
	}
	//升级取消回调
	private void OnRefitCancelCallback(ProductType pt) {
		// Used for both the failed and the cancelled emerald payment: it clears the success state
		// and closes.
		Config.successBuyMoto = false;
		Config.successBuyMotoIndex = -1;
		onClickCloseButton(null);
	}
	//赛车升级按钮点击
	private void OnRefitClose(GameObject button) {
		//未满级时
		if(GameConfig.Motos[Config.successBuyMotoIndex-1].Level < 5) {
			//如果绿宝石充足
			if(GameConfig.Motos[Config.successBuyMotoIndex-1].TopLevelCost <= GameConfig.Products.EmeraldCount) {
				// With enough emeralds the full cost is deducted and the level jumps straight to
				// 5. For example, 30 emeralds against a cost of 20 leaves 10.
				GameConfig.Products.EmeraldCount -= GameConfig.Motos[Config.successBuyMotoIndex-1].TopLevelCost;
				GameConfig.Motos[Config.successBuyMotoIndex-1].Level = 5;
				// The default of true means a key that was never saved counts as the first refit.
				if(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true)) {
					PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
				}
				// The emerald change and level are persisted before the analytics call and the
				// close.
				PlayerGameStatusSys.Flush();
				// Records the spend under the moto's DataKey and MotoTopLevelPur joined with an
				// underscore, with the cost paid in emeralds.
				TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[Config.successBuyMotoIndex-1].DataKey +
				                                             "_" +
				                                             VirtualCurrencyType.MotoTopLevelPur.ToString(),
				                                             5,
				                                             GameConfig.Motos[Config.successBuyMotoIndex-1].TopLevelCost,
				                                             PropType.Emerald);
				onClickCloseButton(null);
			}else{
				//获得绿宝石的对应充值信息对象
				ProductAttribute pa = GameConfig.Products.GetProduct(0, GameConfig.Motos[Config.successBuyMotoIndex-1].TopLevelCost);
				if(pa != null) {
					pa.Pay(OnRefitSuccessCallback, OnRefitCancelCallback, OnRefitCancelCallback);
				}else{
					UISwitcher.SwitchPage(UIPageName.Page18StorePage);
				}
			}
		}else{
			// The moto is already at the top level, so there is nothing to buy: the state is
			// cleared and the page closes.
			Config.successBuyMoto = false;
			Config.successBuyMotoIndex = -1;
			onClickCloseButton(null);
		}
	}
	//升级成功回调
	private void OnRefitSuccessCallback(ProductType pt) {
		// Runs OnRefitClose again so the upgrade can go through the emerald branch. The success
		// state is cleared only afterwards, because OnRefitClose indexes Motos with
		// successBuyMotoIndex-1.
		OnRefitClose(null);
		Config.successBuyMoto = false;
		Config.successBuyMotoIndex = -1;
		onClickCloseButton(null);
	}
	//加特林成功回调
	void OnSuperSuccess(ProductType pt) {
		// Unlocks and selects Motos[3], records the one-based index 4, and writes awardList slot
		// 4.
		GameConfig.Motos[3].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 3;
		Config.successBuyMotoIndex = 4;
		Config.successBuyMoto = true;
		awardList[4] = "1";
		AwardRefresh();
	}
	//成功返回页面点击关闭按钮
	private void OnTipMsgClose(GameObject button){
		// Clears the success state and hides the page directly, skipping onClickCloseButton, so
		// TestDriveTag is not reset here.
		Config.successBuyMotoIndex = -1;
		Config.successBuyMoto = false;
		gameObject.SetActive(false);
	}

	// 显示页面方法  完成奖励显示skip开关判断
	public void ShowAward() {
		// Better, Best and AcceptedSuccess return without showing anything. Good returns once
		// Motos[2] is unlocked, so after OnGoodSuccess it never shows again.
		skipShow = false;
		//光束炮、火箭炮礼包及购买成功页面不显示
		if(Config.CurrentAwardType == AwardType.Better || Config.CurrentAwardType == AwardType.Best || Config.CurrentAwardType == AwardType.AcceptedSuccess) {
			return;
		}
		//是价值2000激光车且已解锁
		if(Config.CurrentAwardType == AwardType.Good && GameConfig.Motos[2].Unlocked) {
			return;
		}
		// Award is the default panel, and FirstPay switches it to FirstAward before LoadAward
		// reads it.
		awardPanel = transform.FindChild("Award").gameObject;
		// 首次付费
		if(Config.CurrentAwardType == AwardType.FirstPay) {
			awardPanel = transform.FindChild("FirstAward").gameObject;
		}
		//显示界面
		LoadAward();
		// The page is activated only if LoadAward did not set skipShow.
		if(!skipShow) {
			gameObject.SetActive(true);
		}
		
	}
	
	// 支付成功回调函数
	private void successCallback(ProductType pt){
		//如果是首充
		if(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true)) {
			// Acts only on the first purchase, where a key that was never saved counts as true.
			// The Config.AwardList amounts are added to the saved counts, so 3 saved nitrogen plus
			// 2 gives 5, and the result is flushed. Later purchases are credited by Success() in
			// payResult, and nothing further happens here.
			PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPurchase.ToString(), false);
			transform.parent.FindChild ("Page3ShowPage/ShowFirstPayAward1").gameObject.SetActive(false);
			PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(),PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString())+Config.AwardList[0]);
			PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(),PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString())+Config.AwardList[1]);
			PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(),PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString())+Config.AwardList[2]);
			PlayerGameStatusSys.Flush();
			GameConfig.Motos[1].Unlocked = true;
			GameConfig.Motos.CurrentIndex = 1;
			// Apply runs only on this first-purchase path, in addition to the Success() call
			// already made in payResult.
			GameConfig.Products[pt].Apply();
			awardList[0] = "1";
			Config.successBuyMotoIndex = 2;
			Config.successBuyMoto = true;
			AwardRefresh();
		}
	}
}
