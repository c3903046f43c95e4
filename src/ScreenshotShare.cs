#if UNITY_ANDROID
using UnityEngine;
using System;

public class ScreenshotShare : MonoSingleton<ScreenshotShare>
{
	public static string ShareLinkIOS ="";
	public static string ShareLinkAndroid = "https://share.example/app";

	public static string hashtag = "#AngryPhill";

	public Camera photocamera;
	public Texture2D txdToShare;


	private bool takeShot = false;
	private Action screenshotreadyCallback = null;

	[NonSerialized] public Texture2D screenShot;


	public int resWidth = 1024;
	public int resHeight = 3300;
	public virtual void Init()
	{
		resWidth = Screen.width;
		resHeight = Screen.height;
		screenShot = new Texture2D(txdToShare.width, txdToShare.height, TextureFormat.RGB24, false);
		screenShot.SetPixels(txdToShare.GetPixels());
		screenShot.Apply();
	}



	public virtual void Unload(){
		StartCoroutine (Timer.NextFrame (()=>{
			Destroy (screenShot);
			screenShot = null;
		}));
	}

	public static  string ScreenShotName(int width, int height)
	{
		return string.Format("{0}/screen_{1}x{2}_{3}.png",
		                     Application.dataPath + "/../",
		                     width, height,
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public void Share()
	{
			TakeShot ();
	}


	public void TakeShot(Action _screenshotreadyCallback = null)
	{

		Debug.Log ("share");

		screenshotreadyCallback = _screenshotreadyCallback;




		if(!PermissionsManager.IsPermissionGranted(AN_Permission.WRITE_EXTERNAL_STORAGE)) {
			
			//once we got the answer form the user, ActionPermissionsRequestCompleted will get dispatched
			PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
			SA.Common.Pattern.Singleton<PermissionsManager>.Instance.RequestPermissions(AN_Permission.WRITE_EXTERNAL_STORAGE);
			
			
		} else {

			
			CompleteTakeScreenshot();


		}

	}


	void HandleActionPermissionsRequestCompleted (AN_GrantPermissionsResult res)
	{
		Debug.Log ("HandleActionPermissionsRequestCompleted");
		
		PermissionsManager.ActionPermissionsRequestCompleted-=HandleActionPermissionsRequestCompleted;
		
		
		//the code below is used to check if user granted the permission

		if(res.RequestedPermissionsState.ContainsKey(AN_Permission.WRITE_EXTERNAL_STORAGE)) {


			Debug.Log(res.RequestedPermissionsState[AN_Permission.WRITE_EXTERNAL_STORAGE]);



			if(res.RequestedPermissionsState[AN_Permission.WRITE_EXTERNAL_STORAGE] == AN_PermissionState.Granted) {
				//so we allowed the permission!
				CompleteTakeScreenshot();
			}
		}else {

			Debug.Log("no key");
		} 

	}


	void CompleteTakeScreenshot(){

		Debug.Log ("CompleteTakeScreenshot");

		Init ();

		FinishShare ();

	}


	void LateUpdate()
	{
		if(takeShot) {
			takeShot = false;

			if (photocamera == null) {
				photocamera = Camera.main;
			}
			
			screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
			RenderTexture previousTargetTexture = photocamera.targetTexture; 
			

			
			photocamera.targetTexture = rt;
			photocamera.Render();
			photocamera.targetTexture = previousTargetTexture;
			RenderTexture currentActive = RenderTexture.active;
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			screenShot.Apply();
			
			RenderTexture.active = currentActive;
			Destroy(rt);
			
			gameObject.SetActive(false);


			if(screenshotreadyCallback != null)
			{
				screenshotreadyCallback();

			}else{
			
				FinishShare();
			}

		}

	}


	protected virtual string getShareText()
	{
		string shareText = hashtag + " ";
		shareText += ShareLinkAndroid;

		return shareText;
	}

	public void FinishShare()
	{
		Debug.Log ("FinishShare");

		if(screenShot == null)
		{
			Debug.LogError("NO TXD");
		}

		string shareText = getShareText ();

		AndroidSocialGate.StartShareIntent("Share",  shareText, screenShot, string.Empty);

		Unload ();
	}
}
#endif
