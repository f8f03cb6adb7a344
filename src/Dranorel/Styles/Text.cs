/*
 * Applies styling, at Start, to the UILabel on the same GameObject, chosen by Named. A font name
 * read from the Configure key "Style.Label.<Named>" is loaded from Resources under Fonts/. The
 * color comes from the Coloring entry for Named, or failing that from the
 * "Style.Label.<Named>.Color" key.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Dranorel.Styles {	
	public class Text :Dranorel.DranorelBehaviour {
		public UIFont 			 Font;
		public Dictionary<string, string> Fonting = new Dictionary<string, string>();
		public Dictionary<string, string> Coloring = new Dictionary<string, string>();
		public string Named = string.Empty;
		public bool UseColorStyle = true;
		
		
		private UILabel _label;
		
		private void _fetch_font(string _fontName) {
			GameObject _font = Resources.Load("Fonts/"+_fontName);
			if (_font != null) {
				UIFont _fontObj = _font.GetComponent<UIFont>();
				
				if (_fontObj != null) {
					_label = gameObject.GetComponent<UILabel>();
					// Returns early when the label already uses this font, which skips
					// MakePixelPerfect and leaves the Font field as it was.
					if (_label.font == _fontObj) {
						return;
					}
					_label.font = _fontObj;
					Font = _fontObj;
					_label.MakePixelPerfect();	
				} else {
					Debug.LogError("No font "+_fontName+ " named "+Named+" found.");
				}
			} else {
				Debug.LogError("Font object resources Fonts/"+_fontName+" not found");
			}
		}
		
		protected override void Start() {
			base.Start();
			
			string _color = string.Empty;
			
			if (Dranorel.Configure.HasKey("Style.Label."+Named)) {	
				_fetch_font(Dranorel.Configure.GetString("Style.Label."+Named));
			}
			
			// _fetch_font assigns _label only when the loaded resource has a UIFont, so in the
			// other cases it is fetched here.
			if (_label == null) {
				_label = gameObject.GetComponent<UILabel>();
			}
			
			if (UseColorStyle) {
				// A Coloring entry takes precedence, and the config color key is only consulted
				// when Named has no entry.
				if (Coloring.TryGetValue(Named,out _color)) {
					Color _parsedColor = NGUITools.ParseColor(_color,0);
					if (_label.color != _parsedColor) {
						_label.color = _parsedColor;
					}	
				} else {
					if (Dranorel.Configure.HasKey("Style.Label."+Named+".Color")) {
						Color _parsedColor = NGUITools.ParseColor(Dranorel.Configure.GetString("Style.Label."+Named+".Color"),0);
						if (_label.color != _parsedColor) {
							_label.color = _parsedColor;
						}	
					}
					
				}
			}
		}
	}
}
