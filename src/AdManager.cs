using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[Serializable]
public class AdData
{
	public int AdFrequency;
	public string App_Id_Android;
	public string Banner_Id_Android;
	public string In_Id_Android;
	public string Reward_Id_Android;

	public string App_Id_iOS;
	public string Banner_Id_iOS;
	public string In_Id_iOS;
	public string Reward_Id_iOS;

	public bool IsNewGameAvailable;
	public string NewGamePackage;
	public string AdImageLink;

	public int BannerFormat;

	public AdData(){}
}

public class AdManager : MonoBehaviour 
{
	public static AdManager adManager;
	string AppID = string.Empty;
	string BannerId =string.Empty;
	string InId = string.Empty;
	string RewardId = string.Empty;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	bool BannerClicked = false;
	bool InClicked = false;
	int InFailCounter = 0;
	bool RewardClicked = false;
	int RewardFailCounter = 0;

	void Start () 
	{
		adManager = this;
		AppID = GameManager.gameManager.adData.App_Id_Android;
		BannerId = GameManager.gameManager.adData.Banner_Id_Android;
		InId = GameManager.gameManager.adData.In_Id_Android;
		RewardId = GameManager.gameManager.adData.Reward_Id_Android;

		#if UNITY_ANDROID
		MobileAds.Initialize (AppID); 
		#endif
		if (GameManager.gameManager.adData.BannerFormat == 1) 
		{
			bannerView = new BannerView (BannerId, AdSize.Banner, AdPosition.Top);
		} 
		else
		{
			bannerView = new BannerView (BannerId, AdSize.SmartBanner, AdPosition.Top);
		}
		bannerView.OnAdLeavingApplication += OnBannerAdClick;

		interstitial = new InterstitialAd(InId);
		interstitial.OnAdFailedToLoad += OnInAdFailed;
		interstitial.OnAdClosed += OnInAdClosed;
		interstitial.OnAdLeavingApplication += OnInAdClick;
		LoadInAD ();

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdFailedToLoad += OnRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdRewarded += OnRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += OnRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += OnRewardBasedVideoLeftApplication;
		LoadAdmobRewardVideo ();

	}

	//=======================Admob AD=============================

	public void OnRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		RewardFailCounter++;
		if (RewardFailCounter < 3)
		{
			LoadAdmobRewardVideo ();
		}
	}

	public void OnRewardBasedVideoClosed (object sender, EventArgs args)
	{
		LoadAdmobRewardVideo ();
		RewardFailCounter = 0;
	}

	public void OnRewardBasedVideoRewarded (object sender, Reward args)
	{
		GameController.gameController.RewardPlayer ();
	}

	public void OnRewardBasedVideoLeftApplication (object sender, EventArgs args)
	{
		RewardClicked = true;
	}

	void LoadAdmobRewardVideo()
	{
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, RewardId);
	}

	public void ShowAdmobRewardVideo()
	{
		
		if (rewardBasedVideo.IsLoaded())
		{	
			rewardBasedVideo.Show();	
		}
	}

	public void LoadInAD()
	{
		if (InClicked == true) 
		{
			return;
		}
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}

	public void OnInAdFailed(object sender, AdFailedToLoadEventArgs args)
	{
		InFailCounter++;
		if (InFailCounter < 3) 
		{
			LoadInAD ();
		}
	}

	public void OnInAdClosed(object sender, EventArgs args)
	{
		InFailCounter = 0;
		interstitial.Destroy ();
		interstitial = new InterstitialAd(InId);
		interstitial.OnAdFailedToLoad += OnInAdFailed;
		interstitial.OnAdClosed += OnInAdClosed;
		interstitial.OnAdLeavingApplication += OnInAdClick;
		LoadInAD ();
	}

	public void OnInAdClick(object sender, EventArgs args)
	{
		InClicked = true;
	}

	public void ShowInAD()
	{
		if (interstitial.IsLoaded ()) 
		{
			interstitial.Show ();
		} 
	}

	public void ShowBanner()
	{
		if (BannerClicked == true) 
		{
			return;
		}
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd (request);
	}

	public void OnBannerAdClick(object sender, EventArgs args)
	{
		BannerClicked = true;
		bannerView.Destroy ();
	}

	public void CloseBanner()
	{
		bannerView.Destroy ();
	}

	public void ShowVideoAd()
	{
		if (Advertisement.IsReady ("video")) 
		{
			Advertisement.Show ("video");
		}
	}

	public void ShowAd(bool video)
	{
		if (video == true) 
		{
			if (Advertisement.IsReady ("video")) 
			{
				Advertisement.Show ("video");
			} 
			else if (interstitial.IsLoaded ()) 
			{
				interstitial.Show ();
			}
		} 
		else 
		{
			if (interstitial.IsLoaded ()) 
			{
				interstitial.Show ();
			} 
			else if (Advertisement.IsReady ("video")) 
			{
				Advertisement.Show ("video");	
			}
		}
	}

	void ShowUnityRewardedVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished) 
		{
			GameController.gameController.RewardPlayer ();
		} 
		else if (result == ShowResult.Skipped) 
		{
			// reward not provided
		} 
		else if (result == ShowResult.Failed) 
		{
		}
	}

	public bool ShowRewardedVideo()
	{
		
		int AdKey = UnityEngine.Random.Range (0, 2);
		if (AdKey == 0) 
		{
			if (Advertisement.IsReady ("rewardedVideo")) 
			{
				ShowUnityRewardedVideo ();
				return true;
			} 
			else if (rewardBasedVideo.IsLoaded ()) 
			{
				ShowAdmobRewardVideo ();
				return true;
			}	
		} 
		else 
		{
			if (rewardBasedVideo.IsLoaded ()) 
			{
				ShowAdmobRewardVideo ();
				return true;
			} 
			else if (Advertisement.IsReady ("rewardedVideo")) 
			{
				ShowUnityRewardedVideo ();
				return true;
			}
		}
		return false;

	}
}
