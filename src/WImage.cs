/*
 * A MonoBehaviour that loads a splash PNG from streaming assets at start and draws it over the
 * main camera's full pixel area on every GUI pass.
 */
using UnityEngine;
using System.IO;

public class WImage : MonoBehaviour {
	Texture2D aTexture;

    private Rect _rect;
	void Start () {
        string source = Application.streamingAssetsPath + "/img/Splash.png";
        if (File.Exists(source))
        {
            aTexture = new Texture2D(Camera.main.pixelWidth, Camera.main.pixelHeight, TextureFormat.ARGB4444, false, true);
            // LoadImage resizes the texture to the image, while the draw rectangle keeps the
            // camera size, so the image is stretched to fit.
            aTexture.LoadImage(File.ReadAllBytes(source));
            _rect = new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight);
        }
        else
        {
            Debug.LogError("Image file "+source+" not found");
        }
	}

	void OnGUI () {
		if (!aTexture) {
			Debug.LogError ("Assign a Texture in the inspector.");
			return;
		}
		GUI.DrawTexture (_rect, aTexture);
	}
	
}
