using UnityEngine;

public class MissionManager : MonoBehaviour
{
	// 0 normal, 1 gold; chosen on the main menu, read by the upgrades screen and the shops.
	public static int difficulty = 0;
}
