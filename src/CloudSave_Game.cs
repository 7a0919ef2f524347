/*
 * Supplies the cloud-save system with this game's identity, texts, sounds and scenes, and converts
 * the save to and from a string through SaveLoad. Previews and comparisons both read five counters
 * from SaveLoad.CountSaveData, shown in the order cash, upgrades, missions, stars, score to match
 * GetSavePreviewLabels. The conflict dialog opens only in the mainmenu scene, when its camera
 * holds the message object.
 */
using System;
using UnityEngine;

public class CloudSave_Game : CloudSave_GameInterface {

	public static bool IsCloudEnabled()
	{
		return true;
	}
	
	public override string GetTextsLanguageID()
	{
		return Trl.GetLanguage();
	}
	
	public override string TranslateText(string trl)
	{
		return Trl.Get(trl);
	}
	
	public override string GetGameID()
	{
		return "ZombieDefense";
	}
	
	public override string GetGameVersion ()
	{
		return "1.0.0.0";
	}
	
	public override string GetExtGameVersion()
	{
		// Empty string marks the standard build; the PelviTo build reports its own tag.
		return Platform.pelviTo ? "PelviTo" : string.Empty;
	}

	public override void BackToMainMenuScene()
	{
		// Without a stored Language key the player picks a language before reaching the main menu.
		if (PlayerPrefs.HasKey ("Language")) {
			Application.LoadLevel ("mainmenu");
		} else {
			Application.LoadLevel ("languageSelect");
		}
	}
	
	public override string GetSaveName()
	{
		return "gameplay";
	}
	
	public override GameObject GetCloudStatusLineObject()
	{
		GameObject go = GameObject.Find ("Main Camera");
		if (go == null) {
			return null;
		}
		
		Transform t = null;
		if (Platform.pelviTo) {
			t = go.transform.Find ("Screen_Main/PelviTo/Anchor Right Bottom/Cloud_Status_Text");
		} else {
			t = go.transform.Find ("Screen_Main/Normal/Cloud_Status_Text");
		}
		// Returns null when either the camera or the status text is missing, so callers must
		// handle null.
		return t == null ? null : t.gameObject;
	}
	
	public override bool ShowCloudSavesConflictMessageBox()
	{
		int foundAndOkay = 0;
		if (String.Equals (Application.loadedLevelName, "mainmenu", StringComparison.OrdinalIgnoreCase)) {
			GameObject go = GameObject.Find ("Main Camera");
			if (go != null) {
				Transform t = go.transform.Find("CloudConfictMessage");
				if (t != null) {
					Component mui = go.GetComponent("MUI_setup_ShowHide");
					if(mui != null)
					{
						// Hides any open menu screens first; DontRequireReceiver prevents an error
						// when no component handles the message.
						mui.SendMessage ("MUISetupHideAll", 1, SendMessageOptions.DontRequireReceiver);
					}
					
					t.gameObject.SetActive (true);
					foundAndOkay = 1;
				}
			}
		}
		return foundAndOkay != 0;
	}
	
	public override void PlaySound (CloudSave_GameInterface.SoundType sndType)
	{
		if (sndType == CloudSave_GameInterface.SoundType.eDingSound) {
			MUI_Sound.Play (0);
		}
	}
	
	public override bool IsShowImportFromOldCloudButton()
	{
		return false;
	}
	
	public override void OnImportFromOldCloud ()
	{
		Application.LoadLevel ("ImportExport");
	}
	
	public override bool IsShowFirstTimeLoginImportOldCloudMessage()
	{
		return false;
	}
	
	public override string ExportGameSave()
	{
		return SaveLoad.CreateSaveString ();
	}
	
	public override void ImportGameSave(string cloudSave)
	{
		SaveLoad.ApplyLoadString (cloudSave);
	}
	
	public override string GetSavePreviewLabels()
	{
		string s = string.Empty;
		s += Trl.Get ("tCash");
		s += "\n" + Trl.Get ("tUpgrades");
		s += "\n" + Trl.Get ("tMissions");
		s += "\n" + Trl.Get ("tStars");
		s += "\n" + Trl.Get ("tScore");
		return s;
	}
	
	public override string GetSavePreview(string save)
	{
		// An empty save gives an empty preview; otherwise each label line gets one value, with
		// cash and score formatted as money.
		if (save.Length > 0) {
			var s = string.Empty;
			var p = new int[5];
			SaveLoad.CountSaveData (save, p);
			s += Format.Cash (p [0]);
			s += "\n" + p [1];
			s += "\n" + p [2];
			s += "\n" + p [3];
			s += "\n" + Format.Cash (p [4]);
			return s;
		}
		else {
			return string.Empty;
		}
	}
	
	public override CloudSave_GameInterface.CompareSaveResult CompareSave(string save1, string save2)
	{
		if (save1 == save2) {
			return CloudSave_GameInterface.CompareSaveResult.eSameSave;
		} else if (save1.Length == 0) {
			return (save2.Length > 0) ? CloudSave_GameInterface.CompareSaveResult.eSave2Better : CloudSave_GameInterface.CompareSaveResult.eSameSave;
		} else if (save2.Length == 0) {
			return CloudSave_GameInterface.CompareSaveResult.eSave1Better;
		} else {
			var p1 = new int[5];
			var p2 = new int[5];
			SaveLoad.CountSaveData (save1, p1);
			SaveLoad.CountSaveData (save2, p2);
			int count1 = 0, count2 = 0;
			// Each counter votes for the save with the larger value, and equal values vote for
			// neither. When the upgrade counts differ, the cash vote is replaced by a vote for
			// both saves, which forces eSaveIsDiff. Example: p1 = {100,3,5,2,50} and p2 =
			// {200,3,4,2,50}. Cash votes for save2 and missions for save1, so the result is
			// eSaveIsDiff.
			for(int i = 0; i < p1.Length; ++i)
			{
				if((i == 0) && (p1 [1] != p2 [1])) // num upgrades don't match -> isDiff
				{
					++count1;
					++count2;
					continue;
				}
				
				if(p1[i] > p2[i]) ++count1;
				else if(p1[i] < p2[i]) ++count2;
			}
			return count1 == 0 
				? (count2 == 0 ? CloudSave_GameInterface.CompareSaveResult.eSameSave : CloudSave_GameInterface.CompareSaveResult.eSave2Better)
					: (count2 == 0 ? CloudSave_GameInterface.CompareSaveResult.eSave1Better : CloudSave_GameInterface.CompareSaveResult.eSaveIsDiff);
		}
	}
}
