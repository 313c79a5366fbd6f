using UnityEngine;
using System.Collections;
 
using UnityEngine.UI;

public class crosspromotion : MonoBehaviour {
	public static string holstartszene = "";
	private string openurlstorelink = "";
	public static Texture imagex;
	public void openstore () {
		string nurtmp = WWW.UnEscapeURL(openurlstorelink);
							        Application.OpenURL(WWW.UnEscapeURL("market://details?id=" + nurtmp));
							        print(nurtmp);
				}
	public void Awake () {
		// Keeps the whole parent object alive across scene loads.
		DontDestroyOnLoad(transform.parent.gameObject);
	}
	
	public void Update () {
	// holstartszene stays empty until the first download starts, so the icon shows in every scene
	// until then.
	if (holstartszene == "" || Application.loadedLevelName == holstartszene) ((RawImage)GetComponent("RawImage")).enabled = true;
								else ((RawImage)GetComponent("RawImage")).enabled = false;
	}	

	public IEnumerator Start () {
	RawImage ri = (RawImage)GetComponent("RawImage");

			Color ricolor = ri.color;
  			ricolor.a = 0;
  			ri.color = ricolor;
  			
  			if (!imagex) {
				WWW wwwu = new WWW("http://crosspromo.example/android/icondata/com.altevia.ptpursuit");
				yield return wwwu;
				openurlstorelink = wwwu.text;
				holstartszene = Application.loadedLevelName;
				
				WWW Pimage2 = new WWW("http://crosspromo.example/android/icon");
        yield return Pimage2;
    
        
        if (!string.IsNullOrEmpty(Pimage2.error)) Destroy(gameObject);
        else imagex = Pimage2.texture;
			ri.texture = imagex;
			Color ricolor2 = ri.color;
  			ricolor2.a = 1;
  			ri.color = ricolor2;
      } else {
      	ri.texture = imagex;
			Color ricolor4 = ri.color;
  			ricolor4.a = 1;
  			ri.color = ricolor4;
      }
	}
}
