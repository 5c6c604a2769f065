using UnityEngine;
using System.Collections;
using System.IO;
using DeadMosquito.AndroidGoodies;

public class Utils : MonoBehaviour
{

    public Utils()
    {
    }

    
    public static Texture2D LoadTexture(string FilePath)

    {
        // Load a PNG or JPG file from disk to a Texture2D
        // Returns null if load fails
        if (File.Exists(FilePath))
        {
            var fileData = File.ReadAllBytes(FilePath);
            var tex = new Texture2D(2, 2);
            if (tex.LoadImage(fileData))
                return tex;
        }
        return null;
    }


    public static void SaveImage(Texture2D texture, string path)
    {
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }

    public void ShareImageTelegram()
    {
        StartCoroutine(shareScreen());
    }

    public static void ShareTextTelegram(string text)
    {
        AGShare.SendTelegramTextMessage(text);
    }

	public static string GetAndroidInternalFilesDir()
	{
		string[] potentialDirectories = new string[]
		{
			"/mnt/sdcard",
			"/sdcard",
			"/storage/sdcard0",
			"/storage/sdcard1"
		};
		if (Application.platform == RuntimePlatform.Android) {
			for (int i = 0; i < potentialDirectories.Length; ++i) {
				if (Directory.Exists(potentialDirectories[i])) 
				{
					return potentialDirectories[i];

				}
			}
		}
		return string.Empty;

	}

    public IEnumerator shareScreen()
    {
        yield return new WaitForEndOfFrame();

        var MyImage = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
        MyImage.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
        MyImage.Apply ();
        byte[] dataToSave = MyImage.EncodeToPNG();
        Destroy(MyImage);

        string destination = Application.persistentDataPath + "/MyImage.png";
        File.WriteAllBytes(destination, dataToSave);


        #if UNITY_ANDROID

        string mySubject = "رولت";
        string myText = "به نظرت با این حروف چه کلماتی میشه ساخت؟\r\nراستی این بازی رولت خیلی باحاله، رایگانم هست، همین الان دانلودش کن:\r\n http://download.example/app";


            if (!string.IsNullOrEmpty (GameManager.instance.playerExtra.ReferralCode)) {
                myText += "\r\n" + " کددعوت من: " + GameManager.instance.playerExtra.ReferralCode;
            }

		NativeShare.Share(myText, destination, string.Empty, mySubject, "image/png", true, mySubject);

   
        #endif


    }

}
