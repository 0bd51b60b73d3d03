/*
 * Shows a prop bundle offer popup and runs its purchase. ShowPropSuit has to run first. It hides
 * every girl image through Init, reads the stored IsPrivilegePacks flag, and fills the title,
 * three prop icons with counts, and old and new prices for the given prop type. It then enables
 * one girl image in turn and activates the page. The buy button calls YijiePayInternal.PayFor, and
 * payResult parses a JSON result string. A "0" result grants the SuitMissile product and stores
 * the flag as false, which switches later offers to each suit's regular prices. Closing by button,
 * back key or a non-zero result hides the page and unpauses time and audio if audio was paused.
 */
using UnityEngine;
using SFJSONObjectExt;

public class PagePrivilegePacks : UIPageBase
{
    GameObject btnBuy;
    GameObject btnClose;
    private PropType propSuitType;
    /// <summary>
    /// Reloaded from PlayerGameStatusSys on every ShowPropSuit, defaulting to true when nothing is
    /// stored. It is written back as false only after a successful purchase.
    /// </summary>
    private bool isPrivilegePacks = true;

    /// <summary>
    /// FindChild returns null for a missing child, so .gameObject throws here if the prefab's child
    /// names change.
    /// </summary>
    void Awake()
    {
        btnClose = transform.FindChild("CloseButton").gameObject;
        UIEventListener.Get(btnClose).onClick = onClickCloseButton;

        btnBuy = transform.FindChild("BuyButton").gameObject;
        UIEventListener.Get(btnBuy).onClick = onClickBuyButton;
    }

    /// <summary>
    /// Only Invincible, Missile and Nitrogen have cases. Any other PropType leaves the labels from
    /// the previous showing but still activates the page. Each case puts the chosen prop in slot 1
    /// and the other two props after it.
    /// </summary>
    public void ShowPropSuit(PropType index)
    {
        // All five girls are hidden before GetGirlIndex picks one below, so at most one is
        // visible.
        Init();

        isPrivilegePacks = PlayerGameStatusSys.GetBool(GameDataKey.IsPrivilegePacks.ToString(), true);

        propSuitType = index;
        switch (index)
        {
            //保护罩套餐
            case PropType.Invincible:
                transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
                transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].InvincibleCount;
                
                transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].MissileCount;

                transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].NitrogenCount;

                transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitInvincible].PrePrice);

                // While the offer flag is set, only the current price comes from SuitSpecial.
                // Title, counts and old price still come from SuitInvincible.
                if (!isPrivilegePacks)
                {
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitInvincible].Price);
                }
                else
                {
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
                }
                
                break;
            //导弹套餐
            case PropType.Missile:
                transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
                transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].MissileCount;

                transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].NitrogenCount;

                transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].InvincibleCount;
                //Title
                if (!isPrivilegePacks)
                {
                    // In only these two channels does the title become the SuitMissile product
                    // name once the offer is used. Other channels keep the localized title set
                    // above.
                    if (Config.channelId == ChannelID.MM || Config.channelId == ChannelID.CT)
                    {
                        transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitMissile].Name;
                    }

                    transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitMissile].PrePrice);
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitMissile].Price);
                }
                else
                {
                    // Unlike the shield and nitrogen cases, the active offer here also replaces
                    // the title and the old price with SuitSpecial values, not just the current
                    // price.
                    transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitSpecial].Name;
                    transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitSpecial].PrePrice);
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
                }
                
                break;
            //氮气加速套餐
            case PropType.Nitrogen:
                transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
                transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].NitrogenCount;

                transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].InvincibleCount;

                transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].MissileCount;

                transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitNitrogen].PrePrice);

                if (!isPrivilegePacks)
                {
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitNitrogen].Price);
                }
                else
                {
                    transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
                }
                
                break;
        }


        // GetGirlIndex advances the shared Config.girlIndex, so each showing picks the next girl
        // in a 1 to 5 cycle.
        transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        hookBackKey();
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    /// <summary>
    /// Time.timeScale is reset to 1 only when AudioListener.pause is set. If time was slowed while
    /// audio kept playing, the time scale is left as it is.
    /// </summary>
    void onClickCloseButton(GameObject obj)
    {
        if (AudioListener.pause)
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }

        gameObject.SetActive(false);
    }

    void onClickBuyButton(GameObject obj)
    {
        // The product id "1" is fixed whichever suit is on screen. The other two arguments are the
        // strings naming this page and its payResult method.
        YijiePayInternal.PayFor("1", "PagePrivilegePacks", "payResult");
    }

    /// <summary>
    /// Advances the shared index and wraps it. For example, 2 becomes 3, and 5 becomes 1. Any value
    /// other than 5 is simply incremented.
    /// </summary>
    int GetGirlIndex()
    {
        const int MAX_INDEX = 5;

        if (Config.girlIndex != MAX_INDEX)
        {
            Config.girlIndex++;
        }
        else
        {
            Config.girlIndex = 1;
        }

        return Config.girlIndex;
    }

    /// <summary>
    /// Reads the "result" field as a string. "0" records success for SuitMissile and closes via
    /// closeSuccessPropSuit, "1" and "2" only close, and any other value leaves the page open.
    /// </summary>
    void payResult(string result)
    {
        var json = new SFJSONObject(result);
        var payresult = (string)json.get("result");
        if (payresult == "0")
        {
            GameConfig.Products[ProductType.SuitMissile].Success();
            closeSuccessPropSuit(ProductType.SuitMissile);
        }
        else if (payresult == "1")
        {
            closePropSuit(ProductType.SuitMissile);
        }
        else if (payresult == "2")
        {
            closePropSuit(ProductType.SuitMissile);
        }
    }

    /// <summary>
    /// Leaves the stored offer flag untouched, so the special price is offered again the next time
    /// ShowPropSuit runs.
    /// </summary>
    void closePropSuit(ProductType pt)
    {
        if (AudioListener.pause)
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
        gameObject.SetActive(false);
    }

    void closeSuccessPropSuit(ProductType pt)
    {
        // Flushing right away persists the false flag, so the next ShowPropSuit reads it and shows
        // regular prices.
        PlayerGameStatusSys.SetBool(GameDataKey.IsPrivilegePacks.ToString(), false);
        PlayerGameStatusSys.Flush();
        gameObject.SetActive(false);

        if (AudioListener.pause)
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }

    void Init()
    {
        transform.FindChild("Girls/Girl1").gameObject.SetActive(false);
        transform.FindChild("Girls/Girl2").gameObject.SetActive(false);
        transform.FindChild("Girls/Girl3").gameObject.SetActive(false);
        transform.FindChild("Girls/Girl4").gameObject.SetActive(false);
        transform.FindChild("Girls/Girl5").gameObject.SetActive(false);
    }


    /// <summary>
    /// Back key behaves exactly like the close button. It is hooked in OnEnable and unhooked in
    /// OnDisable, so it applies only while the page is active.
    /// </summary>
    protected override bool OnBack()
    {
        onClickCloseButton(null);
        return true;
    }
}
