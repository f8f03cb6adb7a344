/*
 * Holds the settings for a texture that is loaded from an image file on disk. Render first
 * confirms that Path exists through SetPath, then builds a Texture2D from Width, Height, Format,
 * Mipmap and Linear, fills it with the file's bytes and keeps it for the Textured getter.
 */
using System;
using System.IO;
using UnityEngine;

namespace Dranorel.Helper {
	public class Image : UnityEngine.Object {
		public float Width = 0;
		public float Height = 0;
		public string Path = null;
		public GameObject Parent = null;
		public TextureFormat Format;
		public bool Mipmap;
		public bool Linear;
		public float Left = 0;
		public float Top = 0;
		public Rect aRect;
		
		private Texture2D aTexture = null;
		
		public Texture2D Textured { 
			get { 
				return aTexture;
			} 
		}		
		
		public bool SetPath(string path) {
			if (File.Exists(path)) {
				if (this.Path != path) { 
					this.Path = path;
				}
				
				return true;
			}
			
			return false;
		}
		
		public Texture2D Render() {
			if (SetPath(Path)) {
				aTexture = new Texture2D((int)Width,(int)Height,this.Format,this.Mipmap,this.Linear);
				aTexture.LoadImage(File.ReadAllBytes(Path));
				return (aTexture);
			} else {
				// aTexture is not cleared here, so after a failed render Textured can still return
				// the texture from an earlier successful call.
				Debug.LogError("Image file "+Path+" not found");
			}
			return(null);
		}
	}
}
