// PLACEHOLDER scenes
using UnityEngine;
public static partial class Scenes {
 static void CloudSave(){}
 static void MainMenu(){}
 static void LanguageSelect(){}
 static void Upgrades(){}
 static void Ads(GameHost h){}
}
public class MUI_Fade : MonoBehaviour {}
