/*
 * Puts a promotional icon on this object's RawImage and opens a saved link when it is clicked. An
 * instance with starticonload set, finding no cache object, downloads a semicolon-separated list
 * and picks one link/image pair at random. It saves both links in PlayerPrefs and keeps the image
 * on a persistent cache GameObject found by name. Other instances copy that texture, polling once
 * a second for up to 10 s. A failed download or a timeout destroys the icon.
 */
using UnityEngine;
using System.Collections;
 
using UnityEngine.UI;

public class crosspromoicon : MonoBehaviour {
	public bool starticonload = false;
	public bool bgtransparent = false;
	
	public IEnumerator Start () {
		// bgtransparent hides the image until a texture is assigned.
		if (bgtransparent) ((RawImage)transform.GetComponent(typeof(RawImage))).enabled = false;
	if (GameObject.Find("_tmp.crosspromoimgALTEVIA") == null) {
		if (starticonload == true) {
			WWW www = new WWW("http://crosspromo.example/android/icondata/");
        
			yield return www;
			if (string.IsNullOrEmpty(www.error) && www.text != string.Empty) {
				string[] splitinfo = www.text.Split(';');
				
					// Field 0 is the more-games link, followed by store-link/image-URL pairs, e.g.
					// 5 fields give 2 pairs, and pair 1 uses fields 3 and 4.
					var geneanz = (splitinfo.Length-1)/2;
					
					var randselect = Random.Range(0, geneanz);
					var openurlstorelink = splitinfo[1+ randselect*2];
		var imageurl = splitinfo[1+(randselect*2)+1];
					PlayerPrefs.SetString("crosspromourlALTEVIA",  openurlstorelink);
					PlayerPrefs.SetString("crosspromourlALTEVIAmoregames",  splitinfo[0]);
				
				WWW www2 = new WWW(imageurl);
        
			yield return www2;
			if (string.IsNullOrEmpty(www2.error)) {
				       RawImage image = (RawImage)new GameObject("_tmp.crosspromoimgALTEVIA").AddComponent(typeof(RawImage));
				       image.texture = www2.texture;
					// Surviving scene loads lets later icons skip the download.
					DontDestroyOnLoad(image.gameObject);
					
					if (!((RawImage)transform.GetComponent(typeof(RawImage))).enabled) ((RawImage)transform.GetComponent(typeof(RawImage))).enabled = true;
					((RawImage)transform.GetComponent(typeof(RawImage))).texture = www2.texture;
				// The button is added at runtime so clicks call urlx.
				var but = (Button)transform.gameObject.AddComponent(typeof(Button));
	  		but.onClick.AddListener(urlx);
			} else {
				Destroy(gameObject);
			}} else {
				Destroy(gameObject);
			}} else {
			var inastimes = 10;
			
			for (var i=0; i < inastimes; i++) {
				yield return new WaitForSeconds(1);
					
				if (GameObject.Find("_tmp.crosspromoimgALTEVIA") != null) {
					if (((RawImage)GameObject.Find("_tmp.crosspromoimgALTEVIA").GetComponent(typeof(RawImage))).texture) {
						
						i = inastimes;
			
			if (!((RawImage)transform.GetComponent(typeof(RawImage))).enabled) ((RawImage)transform.GetComponent(typeof(RawImage))).enabled = true;
					((RawImage)transform.GetComponent(typeof(RawImage))).texture = ((RawImage)GameObject.Find("_tmp.crosspromoimgALTEVIA").GetComponent(typeof(RawImage))).texture;
				var but = (Button)transform.gameObject.AddComponent(typeof(Button));
	  		but.onClick.AddListener(urlx);
					
					}
  				} else {
  					// The icon is destroyed only if the cache object is still missing on the last
  					// pass.
  					if (i >= inastimes-1) Destroy(gameObject);
  				}
  			}
		}} else {
  					if (!((RawImage)transform.GetComponent(typeof(RawImage))).enabled) ((RawImage)transform.GetComponent(typeof(RawImage))).enabled = true;
					((RawImage)transform.GetComponent(typeof(RawImage))).texture = ((RawImage)GameObject.Find("_tmp.crosspromoimgALTEVIA").GetComponent(typeof(RawImage))).texture;
				var but = (Button)transform.gameObject.AddComponent(typeof(Button));
	  		but.onClick.AddListener(urlx);
  			}
	}
	public void urlx () {
		Application.OpenURL(PlayerPrefs.GetString("crosspromourlALTEVIA"));
	}
	
	public void moregames () {
		Application.OpenURL(PlayerPrefs.GetString("crosspromourlALTEVIAmoregames"));
	}
}
