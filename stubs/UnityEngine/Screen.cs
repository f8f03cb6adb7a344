// Stand-in for the engine (UnityEngine): Screen, a 1280x720 window on a 1920x1080 desktop.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static bool fullScreen { get; set; }

		public static bool lockCursor { get; set; }

		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[]
				{
					Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 800), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080)
				};
			}
		}

		public static Resolution currentResolution
		{
			get { return Mode(1920, 1080); }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The size changes at once here, while in Unity the new resolution takes effect at the
			// end of the frame.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			Console.Out.WriteLine("[screen] " + width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
		}

		static Resolution Mode(int w, int h)
		{
			Resolution r = new Resolution();
			r.width = w;
			r.height = h;
			return r;
		}

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			fullScreen = false;
			lockCursor = false;
		}
	}
}
