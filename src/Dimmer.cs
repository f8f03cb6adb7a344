/*
 * Builds three overlays that start hidden: a GUITexture background tinted with a configurable
 * colour, a full-screen cover made from a prefab under UICenterRight, and a "Paused" label centred
 * on the UI camera. The constructor reads the colour and alpha from Configure, using defaults when
 * they are absent. Setting Typed shows the background alone, or the cover together with the label,
 * and Deactivate hides all three. Setting DimmerColor writes the colour back to Configure and
 * repaints the one-pixel texture.
 */
using UnityEngine;
using Dranorel;

/// <summary>
/// Dimmer class to dim the background for better focus on panel.
/// </summary>
public class Dimmer {
    #region members
	GameObject FullscreenDimmer;
	GameObject BackgroundDimmer;
    GameObject pausedTextGO;
    
    Type _type;

    Color _color;
    #endregion

    #region constructor
	public Dimmer(){

        // Instance fields start out null, so inside the constructor both creation blocks always
        // run.
        if(BackgroundDimmer == null){
            Camera cam = CameraCollection.Main;
            
            float width  = cam.pixelWidth;
            float height = cam.pixelHeight;

            // The stored hex colour is parsed first, then its alpha is replaced by the separately
            // stored alpha, which defaults to 0.5.
            _color = NGUITools.ParseColor(Configure.GetString("Menu.Dimmer.Color", "333333"), 0);
            _color.a = Configure.GetFloat("Menu.Dimmer.Alpha", 0.5f); 

            BackgroundDimmer = new GameObject("Dimmer");
            BackgroundDimmer.transform.position = new Vector3(0f, 0f, 0f);
            // Scales the background to the main camera's pixel size, with the int cast dropping
            // any fractional pixels.
            BackgroundDimmer.transform.localScale = new Vector3((float)(int)width, (float)(int)height, 0f);
            BackgroundDimmer.AddComponent<GUITexture>();
            BackgroundDimmer.layer = Dranorel.Apps.Panel.Main.gameObject.layer;

            // A 1x1 texture filled from a one-element array, so the whole overlay takes that
            // single colour.
            Texture2D texture = new Texture2D(1, 1);
            texture.SetPixels(new Color[] {DimmerColor});
            texture.SetPixel((int)width, (int)height, DimmerColor);
            texture.Apply();
            BackgroundDimmer.guiTexture.texture = texture;
        }

        if(FullscreenDimmer == null){
            FullscreenDimmer = NGUITools.AddChild(Dranorel.Apps.Panel.UICenterRight.gameObject, global::Dranorel.Resources.Load("Prefabs/Environment/Dimmer"));
            FullscreenDimmer.transform.localPosition = new Vector3(0f, 0f, -5f);
        }

        // An empty temporary object serves as the template for AddChild and is destroyed once the
        // child exists.
        GameObject pausedTextTemplate = new GameObject("PausedTextLabel");
        pausedTextGO = NGUITools.AddChild(Dranorel.Apps.Panel.UICenter.gameObject, pausedTextTemplate);
        Object.Destroy(pausedTextTemplate);
        pausedTextGO.AddComponent<UILabel>();
        GameObject fontGO = global::Dranorel.Resources.Load("Fonts/AlphaFridgeMagnets");
        // When the font prefab fails to load, the label is left with no font and no text.
        if(fontGO!=null){
            UIFont font = fontGO.GetComponent<UIFont>();
            UILabel pausedTextLabel = pausedTextGO.GetComponent<UILabel>();
            pausedTextLabel.font = font;
            pausedTextLabel.text = "Paused";
            pausedTextGO.transform.localScale = new Vector3(64, 64, 0f);
            // Centres the label in the UI camera's viewport, then moves it to a z of -0.125.
            pausedTextGO.transform.position = CameraCollection.Ui.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
            Vector3 currenPos = pausedTextGO.transform.position;
            pausedTextGO.transform.position = new Vector3(currenPos.x, currenPos.y, -0.125f);
        }
		Deactivate ();
	}
    #endregion

    #region getters&setters

	public Color DimmerColor{
		get {
			return _color;
		} set {
            // An unchanged colour returns early, skipping both the Configure writes and the
            // texture repaint.
            if(_color == value){
                return;
            }

            Configure.SetFloat("Menu.Dimmer.Alpha", value.a);
            Configure.SetString("Menu.Dimmer.Color", NGUITools.EncodeColor(value)); 
			_color = value;
            Texture2D texture = (Texture2D)BackgroundDimmer.guiTexture.texture;
            texture.SetPixels(new Color[] {value});
            texture.Apply();
		}}
    #endregion

    #region methods

    /// <summary>
    /// Scale the cover object to a size.
    /// </summary>
    /// <param name="size">Size.</param>
    public void SetDimmerSize(Vector3 size){
        // Resizing also hides the cover, so calling this while the full-screen dimmer is showing
        // hides it.
        FullscreenDimmer.transform.localScale =size;
        FullscreenDimmer.SetActive(false);
    }



    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    public void Deactivate()
    {
        FullscreenDimmer.SetActive(false);
        BackgroundDimmer.SetActive(false);
        pausedTextGO.SetActive(false);
    }

    /// <summary>
    /// Gets and sets the type.
    /// </summary>
    /// <value>The type.</value>
    public Type Typed{
        get {return _type;}
        // Setting this only ever turns objects on. Moving from FULLSCREEN to BACKGROUND leaves the
        // cover and label visible until Deactivate, and NULL activates nothing.
        set{
            _type = value;
            switch(value){
            case Type.BACKGROUND:
                BackgroundDimmer.SetActive(true);
                break; 
            case Type.FULLSCREEN:
                FullscreenDimmer.SetActive(true);
                pausedTextGO.SetActive(true);
                break;
            }
        }
    }

    public enum Type{
        NULL = 0,
        FULLSCREEN = 1,
        BACKGROUND = 2,
    }
    #endregion
}
