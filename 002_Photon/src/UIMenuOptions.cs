/*
 * Options menu: showing it sets the language icon and broadcasts Load to child views, and hiding
 * it broadcasts Save and writes app data. New game and quit both ask for confirmation.
 */
using Vellatix;
using game.registry.msgPack;
using UnityEngine;

public class UIMenuOptions : MonoBehaviour {

	[SerializeField] private UITexture _languageIcon;
	[SerializeField] private UIOptionsLodKeyView _shipView;
	[SerializeField] private UIOptionsLodKeyView _waterView;
	
	private void NewGame() {
        UIGame.instance.ShowQuestion(TextGame.StartNewGame(), new StaticCodingCommand(OnNewGame), null);
	}

	public static void OnNewGame() {
		// From the main scene only the stored profile data is wiped and saved; elsewhere the scene
		// stack is cleared and the live profile restarts.
		if (ScenesGame.instance.NowMain()) {
			var root = RegistryGame.LoadProfileData();
			root.RemoveAll();
			RegistryGame.SaveProfileData();
		}
		else
		{
			Scenes.instance.ClearStack();
			Profile.instance.NewGame();
		}
	}

	private void OnShow() {
		_languageIcon.mainTexture = LanguageInfo.GetCurrentLanguage().LoadTexIconOrDefault();
		SendLoad();
	}

	private void OnHide() {
		SendSave();
	}

	private void SendLoad() {
		BroadcastMessage("Load");
	}
	
	private void SendSave() {
		BroadcastMessage("Save");
		RegistryGame.SaveAppData();
	}

	private void PromtQuit() {
		UIGame.instance.ShowQuestion(TextGame.MapExit(), new StaticCodingCommand(UIMapMain.ExitContinue), null);
	}
}
