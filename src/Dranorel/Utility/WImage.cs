/*
 * Creates a new texture with the given texture's width, height and format, no mipmaps and linear
 * color, and fills it with the bytes of an image file.
 */
using System.IO;
using UnityEngine;
using Dranorel;

namespace Dranorel.Utility {
	public class WImage {
		public static Texture2D ChangeTexture2DFromPath(Texture2D ImageTexture2D, string fileFullPath) {
			Texture2D _texture = new Texture2D(ImageTexture2D.width, ImageTexture2D.height, ImageTexture2D.format, false, true);
			_texture.LoadImage(System.IO.File.ReadAllBytes(fileFullPath));
			return(_texture);
		}
	}
}
