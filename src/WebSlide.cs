/*
 * Builds a set of clickable image slides from a JSON list fetched over HTTP. LoadJson downloads
 * the list and caches it in persistent storage, falling back to the cached copy when the download
 * fails, then parses it with LitJson into collection. LoadImages shows each slide, first
 * downloading and saving its image if no file exists for it yet. Each image becomes an instance of
 * prefab under imgsParent, with its texture, an enabled collider and its redirect URL set on
 * GoToURL.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;

public class WebSlide : MonoBehaviour 
{
	[System.Serializable]
	public class SlideImage
	{
		public string title = string.Empty;
		public string description = string.Empty;
		public string imageUrl = string.Empty;
		public string redirectUrl = string.Empty;
	}
	
	[System.Serializable]
	public class SlideImageCollection
	{
		public int version;
		public SlideImage[] images = new SlideImage[0];
	}

	public SlideImageCollection collection;
	public Transform imgsParent;
	public Transform prefab;

	public string collectionJsonUrl = "http://zenrarix.com/images/silent_home/images.txt";

	public string collectionJson = string.Empty;
	public string localJsonFilePath {
		get {
			return Application.persistentDataPath + "/images.txt";
		}
	}

	void Start ()
	{
		Log ("Loading Images");
		
		StartCoroutine ("LoadJson");
	}

	IEnumerator LoadJson()
	{
		WWW collectionJsonCall = new WWW(collectionJsonUrl);
		// Yielding the WWW resumes this coroutine once the request completes or fails.
		yield return collectionJsonCall;

		if (string.IsNullOrEmpty (collectionJsonCall.error))
		{
			Log ("Downloading json");
			collectionJson = collectionJsonCall.text;
			Log(collectionJsonCall.text);
			// The raw bytes overwrite the cache, so a later failed download reuses the latest good
			// list.
			File.WriteAllBytes(localJsonFilePath, collectionJsonCall.bytes);
		}
		else if (File.Exists(localJsonFilePath))
		{
			Log("Failed to Download json, loading local file");
			collectionJson = File.ReadAllText(localJsonFilePath);
		}
		else
		{	
			Log ("Failed to retreive json");
			// With no download and no cache, nothing is parsed and no slides appear.
			yield break;
		}

		JsonToCollection ();

		LoadImages ();
	}

	public void LoadImages()
	{
		for (int i = 0; i < collection.images.Length; i ++)
		{
			// Images are cached by title, not by URL, so a changed imageUrl under the same title
			// keeps the old file.
			if (!File.Exists(getLocalPathOfImage(collection.images[i])))
			{
				StartCoroutine(DownloadImage(collection.images[i]));
			}
			else
			{
				LoadImage(collection.images[i]);
			}
		}
	}

	IEnumerator DownloadImage (SlideImage imgInfo)
	{
		Log ("Downloading " + imgInfo.title);
		
		WWW imgTextureCall = new WWW(imgInfo.imageUrl);
		yield return imgTextureCall;
		
		if (string.IsNullOrEmpty(imgTextureCall.error))
		{
			File.WriteAllBytes(getLocalPathOfImage(imgInfo), imgTextureCall.bytes);
			Log ("Saved " + getLocalPathOfImage (imgInfo));
			LoadImage(imgInfo);
		}
		else
		{
			Log("Failed to download image " + imgInfo.title + " | Error: " + imgTextureCall.error);
		}
	}

	void LoadImage(SlideImage imgInfo)
	{
		// 1x1 placeholder; Texture2D.LoadImage resizes it to the decoded image.
		Texture2D tex = new Texture2D(1, 1);
		tex.LoadImage(File.ReadAllBytes(getLocalPathOfImage(imgInfo)));

		Transform go = Instantiate(prefab);
		go.SetParent(imgsParent, false);

		if (Application.isPlaying)
		{
			go.GetComponent<Renderer>().material.mainTexture = tex;
		}
		else
		{
			go.GetComponent<Renderer>().material.mainTexture = tex;
		}
		go.GetComponent<Collider>().enabled = true;

		go.GetComponent<GoToURL>().url = imgInfo.redirectUrl;
	}

	string getLocalPathOfImage(SlideImage img_info)
	{
		// Titles become file names, with invalid characters replaced by '_', so "a/b" becomes
		// a_b.png; titles that map to the same name share one file.
		string fileName = img_info.title;
		foreach (char c in Path.GetInvalidFileNameChars())
		{
			fileName = fileName.Replace(c, '_');
		}
		return Application.persistentDataPath + "/" + fileName + ".png";
	}

	public void CollectionToJson()
	{		
		collectionJson = JsonMapper.ToJson (collection);
	}

	public void JsonToCollection()
	{
		collection = JsonMapper.ToObject<SlideImageCollection> (collectionJson);
	}

	void Log (string msg)
	{
		Debug.Log (msg);
	}

	/// <summary>
	/// Prints the storage path and builds the first slide; this needs a parsed collection with at
	/// least one image.
	/// </summary>
	public void printpdp()
	{
		print(Application.persistentDataPath);
		LoadImage(collection.images[0]);
	}
}
