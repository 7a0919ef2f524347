/*
 * Picks a reward offer. When Platform.pelviTo is true, a once-a-day share-or-rate offer comes
 * first; otherwise the daily login reward is shown. The login reward pays 3000 plus 500 for each
 * day of the current consecutive run. CheckShowReward fills month, day, row and cash, and
 * GetReward stores them, so GetReward must follow it. The share and rate handlers pay their bonus
 * one second after opening the external action, then recheck the login reward.
 */
using UnityEngine;
using System.Collections;
using System;

public class DailyReward : MonoBehaviour
{
	public TextMesh text;
	public GameObject button;
	public GameObject button2;
	
	public GameObject buttonFacebookShareReward;
	public FacebookShare facebookShare;
	public int rewardFacebookShare = 5000;
	public GameObject screenFacebookRewarded;
	
	public GameObject buttonRateGoogleReward;
	public string rateGoogleLink;
	public int rewardGoogleRate = 5000;
	public GameObject screenGoogleRewarded;
	
	public GameObject screenMain;
	
	int rewardDaysDelay = 1;
	
	int month=System.DateTime.Now.Month;
	int day=System.DateTime.Now.Day;
	
	int cash=3000;
	int row;

	/// <summary>
	/// Once-a-day offer of the share or rate reward, PelviTo builds only, alternating between the
	/// two; returns true when a button was shown.
	/// </summary>
	public bool CheckShowShareOrRateReward()
	{
		bool facebookShare=PlayerPrefs.HasKey("Reward_FacebookShare");
		bool googleRate=PlayerPrefs.HasKey("Reward_GoogleRate");
		// When Platform.pelviTo is false or both offers are already taken, both buttons are hidden
		// and Start falls back to the daily reward.
		if( !Platform.pelviTo || ((facebookShare && googleRate)))
		{
			buttonFacebookShareReward.SetActive(false);
			buttonRateGoogleReward.SetActive(false);
			return false;
		}
		
		System.DateTime now = System.DateTime.Now;
		// The first check only records the date, so no offer appears on the first launch.
		if(!PlayerPrefs.HasKey("Reward_LastShowDay"))
		{
			PlayerPrefs.SetString("Reward_LastShowDay",now.ToString("s"));
			PlayerPrefs.Save();
			
			buttonFacebookShareReward.SetActive(false);
			buttonRateGoogleReward.SetActive(false);
			return false;
		}
		
		DateTime lastTime=System.DateTime.Parse(PlayerPrefs.GetString("Reward_LastShowDay"));
		// TimeSpan.Days counts whole days, so with rewardDaysDelay 1 at least 24 hours must pass
		// since the last showing.
		if((now - lastTime).Days < rewardDaysDelay)
		{
			buttonFacebookShareReward.SetActive(false);
			buttonRateGoogleReward.SetActive(false);
			return false;
		}
		
		// The date is saved only when an offer is about to show, so the wait restarts from this
		// showing.
		PlayerPrefs.SetString("Reward_LastShowDay",now.ToString("s"));
		
		int type = 0;
		if(PlayerPrefs.HasKey("Reward_LastType"))
			type=PlayerPrefs.GetInt("Reward_LastType");
		
		
		// type holds the offer shown last, 0 for share and 1 for rate, so the two alternate while
		// both are pending.
		if(facebookShare)
		{
			if(!googleRate && type != 1)
			{
				//show google
				type=1;
				buttonFacebookShareReward.SetActive(false);
				buttonRateGoogleReward.SetActive(true);
			}
			else
			{				
				type=1;
				buttonFacebookShareReward.SetActive(false);
				buttonRateGoogleReward.SetActive(true);
			}
		}
		else
		{
			if(googleRate || type == 1)
			{
				//show facebook
				type=0;
				buttonFacebookShareReward.SetActive(true);
				buttonRateGoogleReward.SetActive(false);
			}
			else
			{
				type=1;
				buttonFacebookShareReward.SetActive(false);
				buttonRateGoogleReward.SetActive(true);
			}
		}
		
		PlayerPrefs.SetInt("Reward_LastType",type);
		PlayerPrefs.Save();
		return true;
	}

	// Use this for initialization
	void Start ()
	{
		if(!CheckShowShareOrRateReward())
			CheckShowReward();
		else
		{
			button.SetActive(false);
			
			if(button2)
				button2.SetActive(false);
		}
	}
	
	public bool CheckShowReward ()
	{
		
		string s = string.Empty;
		
		month=System.DateTime.Now.Month;
		day=System.DateTime.Now.Day;
		row=0;
		int rewardType = 0;
		if(PlayerPrefs.HasKey ("LastPlayedM")) {
			int lastMonth=PlayerPrefs.GetInt ("LastPlayedM");
			int lastDay=PlayerPrefs.GetInt ("LastPlayedD");
			// row is the run length saved by the last claim, and it already counts that claim.
			row=PlayerPrefs.GetInt ("LastPlayedRow");
			
			// Crossing a month boundary is consecutive only when today is the 1st and the last day
			// played was yesterday, the last day of the month before.
			if(day - lastDay == 1 && month == lastMonth)	//next day of row
			{
				rewardType = 2;
			}
			else if(month != lastMonth && day == 1 && lastMonth == System.DateTime.Now.AddDays(-1).Month && lastDay == System.DateTime.Now.AddDays(-1).Day)		//next month
			{
				rewardType = 2;
			}
			else if(day != lastDay || month != lastMonth)	//new day
			{
				rewardType = 1;
			}
		}
		else
		{
			rewardType = 1;
		}
		
		if(Debug.isDebugBuild) Debug.Log("day: "+day+"  month: "+month);
		
		if(rewardType > 0)
		{
			button.SetActive(true);
			if(button2)
				button2.SetActive(true);
			cash = 3000;
			s=Trl.Get ("tuDailyReward")+"  $3,000";
			
			if(rewardType == 2)	//show row bonus
			{
				// Example: with row 4 the total is 3000 + 4 x 500 = 5000.
				s+="\n\n"+Trl.Get ("tuDailyRewardBonus")+"\n         "+row+" x $500 = "+Format.Cash(row*500);
				cash+=row*500;
				// On 1 June the row bonus is paid three more times, so row 4 adds 3 x 2000 = 6000.
				if(day == 1 && month == 6 && row > 0)	//igs bonus
				{
					s+="\nSpecial Bonus: "+Format.Cash(3*(row*500));
					cash+=(3*(row*500));
				}
				s+="\n\n"+Trl.Get ("tuDailyRewardTotal")+"  "+Format.Cash(cash);
			}
			else
				row = 0;
			text.text = s;
		}
		else
		{
			button.SetActive(false);
			if(button2)
				button2.SetActive(false);
		}
		
		return rewardType > 0;
	}
	
	public void GetReward ()
	{
		PlayerPrefs.SetInt ("LastPlayedM",month);
		PlayerPrefs.SetInt ("LastPlayedD",day);
		// The stored run counts this claim, so the next consecutive day pays 500 more. A broken
		// run has already reset row to 0, so the run restarts at 1.
		PlayerPrefs.SetInt ("LastPlayedRow",row+1);
		PlayerPrefs.SetInt ("Cash",PlayerPrefs.GetInt ("Cash")+cash);
		PlayerPrefs.Save();
		
		button.SetActive(false);
		if(button2)
			button2.SetActive(false);
	}

	public IEnumerator OnFacebookShareReward()
	{
		facebookShare.OnFacebookShare();
		buttonFacebookShareReward.SetActive(false);
		
		// Cash and the taken flag are written only after this second has passed.
		yield return new WaitForSeconds(1);
		
		PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt ("Cash")+rewardFacebookShare);
		PlayerPrefs.SetInt("Reward_FacebookShare",1);
		PlayerPrefs.Save();
		
		if(screenMain.activeSelf)
		{
			screenMain.SetActive(false);
			screenFacebookRewarded.SetActive(true);
		}
		
		// The recheck shows the daily reward button if a claim is still pending.
		CheckShowReward();
	}
	
	public IEnumerator OnGoogleRateReward()
	{
		Application.OpenURL(rateGoogleLink);
		buttonRateGoogleReward.SetActive(false);
		
		yield return new WaitForSeconds(1);
		
		PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt ("Cash")+rewardGoogleRate);
		PlayerPrefs.SetInt("Reward_GoogleRate",1);
		PlayerPrefs.Save();
		
		if(screenMain.activeSelf)
		{
			screenMain.SetActive(false);
			screenGoogleRewarded.SetActive(true);
		}
		
		CheckShowReward();
	}
}
