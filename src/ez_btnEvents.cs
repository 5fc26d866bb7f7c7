/*
 * Holds click handlers for menu, pause, shop, help, activation and gold buttons, most of which
 * forward to a single SystemControl call. The three gold-prompt handlers also send an analytics
 * event through AndroidPlugin after that call. Both fields must therefore be assigned in the scene
 * before those buttons are clicked.
 */
using UnityEngine;

public class ez_btnEvents : MonoBehaviour {

    public SystemControl SystemControlIns;
    public UIButton btnStart;
    public AndroidPlugins AndroidPlugin;
    public GameObject JuanZhuBackLight;

	// Use this for initialization
	void Start () {
	}
	
    public void StartGame()
    {
        SystemControlIns.DoStartGame();
    }

    public void StartStore()
    {
        SystemControlIns.ShowShop();
    }

    /// <summary>
    /// This handler, StartAbout and StartHelp only log their names, while help is shown through
    /// ShowHelp.
    /// </summary>
    public void StartStatics()
    {
        Debug.Log("StartStatics");
    }

    public void StartAbout()
    {
        Debug.Log("StartAbout");
    }

    public void StartHelp()
    {
        Debug.Log("StartHelp");
    }

    public void StartPauseGame()
    {
        SystemControlIns.PauseGame();
    }

    public void PauseReturnMainmenu()
    {
        SystemControlIns.LoadMainMenu();
    }

    public void PauseResume()
    {
        SystemControlIns.ReturnGame();
    }

    public void PauseNewGame()
    {
        SystemControlIns.LoadNewGame();
    }

    public void Revive()
    {
        SystemControlIns.Revive();
    }

    public void CloseStore()
    {
        SystemControlIns.CloseShop();
    }

    public void GameFail()
    {
        SystemControlIns.GameFail();
    }

    public void GetMoney()
    { 
        // The purchase event is logged right after BuyGold returns, without checking any result.
        // GetMoneyDirect differs only in its event strings.
        SystemControlIns.BuyGold();

        AndroidPlugin.logEventData("NotEnoughGold_BuyGoldSucess", "NotEnoughGold_BuyGoldSucess");
    }

    public void GetMoneyDirect()
    {
        SystemControlIns.BuyGold();

        AndroidPlugin.logEventData("JiFei_BuyGoldSucess", "DirectBuyGoldSucess");
    }

    public void CloseMoneyTipForm()
    {
        // Closing the prompt is logged with the same string for both arguments.
        SystemControlIns.CloseMoneyTipForm();

        AndroidPlugin.logEventData("NotEnoughGold_BuyGoldFail", "NotEnoughGold_BuyGoldFail");
    }

    public void ShowBuyGoldDirectForm()
    {
        SystemControlIns.ShowBuyGoldDirectForm();
    }

    public void CloseBuyGoldDirectForm()
    {
        SystemControlIns.CloseBuyGoldDirectForm();
    }

    public void CloseHelp()
    {
        SystemControlIns.CloseHelp();
    }

    public void ShowHelp()
    {
        SystemControlIns.ShowHelp();
    }

    public void DoActiveGame()
    {
        SystemControlIns.DoActiveGame();
    }

    public void DoCancelActiveGame()
    {
        // The handler name and the SystemControl method differ here: cancelling calls
        // CancelGameActiveForm.
        SystemControlIns.CancelGameActiveForm();
    }


    public void BuyDrag()
    {
        SystemControlIns.BuyDrag();
    }
}
