using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class DownloadManager : MonoBehaviour 
{
	public bool AdImageDownloadState;
	Sprite AdImageSprite;
	public Image AdImage;
	public GameObject DownloadDialog;
	public static DownloadManager downloadManager;

	// Use this for initialization
	void Start () 
	{
		downloadManager = this;

		if (GameManager.gameManager.adData.IsNewGameAvailable == true) 
		{
			if (IsAlreadyDownloaded () == true) 
			{
				return;	
			}
			StartCoroutine (Download ());	
		}	

	}

	public void ResuesumeBanner()
	{
		AdManager.adManager.ShowBanner ();
	}

	public void ShowDownloadDialog()
	{
		DownloadDialog.SetActive (true);
	}

	IEnumerator Download()
	{
		WWW www = new WWW (GameManager.gameManager.adData.AdImageLink);
		yield return www;
		Texture2D texture = new Texture2D(2, 2,TextureFormat.ETC2_RGBA8, false);
		www.LoadImageIntoTexture(texture);
		www.Dispose ();
		Rect rec = new Rect(0, 0, texture.width, texture.height);
		AdImageSprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
		AdImage.sprite = AdImageSprite;

		AdImageDownloadState = true;
	}

	public bool IsAlreadyDownloaded()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		 AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		 AndroidJavaObject launchIntent = null;
 
		try
		{
		 launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[]{GameManager.gameManager.adData.NewGamePackage});
		 if (launchIntent != null)
			 return true;
		else
			return false;
		}
		catch(Exception)
		{
			return false;
		}
	}

	public void DownloadGameButton()
	{
		PlayerPrefs.SetInt ("Rated", 1);
		#if UNITY_ANDROID
		Application.OpenURL("market://details?id=" + GameManager.gameManager.adData.NewGamePackage);		
		#endif
	}

	// Update is called once per frame
	void Update () {
	
	}
}
