/*
 * Play tests for the camera, the shop's pause, the day's sky, sounds and street, pooled sound
 * effects and the debug scene. Each test starts a game through the PlayTest helpers, drives it
 * with Do commands (waits, keys, mouse, wheel, clicks on named objects) and checks scene objects
 * found by name. The helpers below read the main camera's position, which sky object is showing,
 * and every pooled effect object. Settings are changed through Configure, and the debug test sends
 * console output to a buffer and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dranorel;
using UnityEngine;
using Xunit;
using State = Games.State;

namespace Tests
{
	/// <summary>
	/// The camera, the sky, the street and the music, the shop menu, the debug tools.
	/// </summary>
	public class WorldTests : PlayTest
	{
		/// <summary>
		/// Read again on each access; a Vector3 taken from it earlier is a copy and keeps the old
		/// position.
		/// </summary>
		static Vector3 Main
		{
			get { return CameraCollection.Main.transform.position; }
		}

		[Fact]
		public void KeysWheelAndScreenEdgeMoveTheCameraUntilAMenuHoldsTheInput()
		{
			Night();
			// The touch poller stays and keeps its clock, which the mouse's state reads too.
			float timer = TouchObject.Timer;
			// A second of waiting must move the poller's clock forward, which shows the poller
			// still runs.
			Do("wait 1");
			Assert.True(TouchObject.Timer > timer);
			// Holding d for 0.2 seconds moves the view 4 units right; the later 0.2-second press
			// of a is checked against the same 4 units.
			Do("key d 0.2");
			Assert.Equal(4f, Main.x, 3);
			// Five seconds of the right arrow run the view into its clamp.
			Do("key right 5");
			Assert.Equal(DranorelScreen.MAX_X_LIMIT, Main.x, 3);
			// The road moves with the view, the buildings behind at half its pace.
			Assert.Equal(-Main.x, GameObject.Find("RoadFence").transform.position.x, 3);
			Assert.Equal(-Main.x / 2f, GameObject.Find("BackgroundDynamicImage").transform.position.x, 3);

			float x = Main.x;
			// The pointer held at the left screen edge pulls the view left by more than 5 units.
			Do("mouse 0 400", "mouse 960 540");
			Assert.True(Main.x < x - 5f);

			CameraController controller = Apps.Cam.controller;
			// A positive wheel step sets the size to MAXSCALE, a negative one to MINSCALE.
			Do("scroll 1 1");
			Assert.Equal(controller.MAXSCALE, CameraCollection.Main.orthographicSize);
			Do("scroll -1 1");
			Assert.Equal(controller.MINSCALE, CameraCollection.Main.orthographicSize);

			Do("click Shop");
			x = Main.x;
			// With the shop open, neither the key nor the wheel changes position or size.
			Do("key a 1", "scroll 1 1");
			Assert.Equal(x, Main.x);
			Assert.Equal(controller.MINSCALE, CameraCollection.Main.orthographicSize);
			// Once the shop closes, the keys work again: 0.2 seconds of a is 4 units left of the
			// held position.
			Do("click ShopClose", "key a 0.2");
			Assert.Equal(x - 4f, Main.x, 3);

			// Zoom turned off in the settings: the wheel leaves the view as it is.
			Configure.SetBool("System.Zoom.Enable", false);
			Do("scroll 1 1");
			Assert.Equal(controller.MINSCALE, CameraCollection.Main.orthographicSize);
		}

		[Fact]
		public void TheShopPausesOpensAndClosesBackToTheStateBeforeIt()
		{
			Night();
			Do("click Shop");
			Assert.Equal(State.Type.PAUSE, State.Current);
			Assert.True(Apps.MenuActive && Shown("IAPMenu(Clone)") && Shown("PausedTextLabel(Clone)"));
			Do("click ShopClose");
			Assert.False(Apps.MenuActive || Shown("IAPMenu(Clone)") || Shown("PausedTextLabel(Clone)"));
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);

			// During the day the game stays paused behind it until play is pressed.
			Do("click PlayButton", "click Shop", "click ShopClose");
			Assert.False(Apps.MenuActive || Shown("IAPMenu(Clone)"));
			Assert.Equal(State.Type.PAUSE, State.Current);
			Assert.True(Shown("PausedTextLabel(Clone)"));
			Do("click PlayButton");
			Assert.Equal(State.Type.DIAGNOSE_PHASE, State.Current);
		}

		[Fact]
		public void TheSkyBirdsDoorsAndMusicFollowTheDay()
		{
			Night();
			AudioSource music = SoundManager.Instance.audio;
			Assert.Equal("bgm_night", music.clip.name);
			Assert.True(Shown("Night") && Shown("ParticleNightStar") && Shown("DoorClosed") && Shown("RoomName") && Shown("SideBarBackground"));
			Assert.True(Shown("Cloud(Clone)"));

			Do("click PlayButton", "wait 5");
			Assert.Equal("bgm_day", music.clip.name);
			Assert.True(music.isPlaying);
			Assert.True(Shown("Morning") && Shown("BirdObject(Clone)") && Shown("Vehicle1"));
			Assert.False(Shown("ParticleNightStar") || Shown("DoorClosed") || Shown("RoomName") || Shown("SideBarBackground"));

			// The sky changes with the ticks, then the night comes with the summary.
			List<string> seen = new List<string>();
			// Each sky change is logged with the tick count at that moment, so both the order and
			// the timing are checked; the last entry shows the count back at 0 with the summary.
			string last = Current();
			for (int second = 0; second < 80; second++)
			{
				Do("wait 1");
				if (Current() != last)
				{
					last = Current();
					seen.Add(WTimer.Ticked + " " + last);
				}
			}
			Assert.Equal(new[] { "20 Noon", "40 Evening", "50 Night2", "0 Night" }, seen);
			Assert.Equal(State.Type.SUMMARY, State.Current);
			Assert.Equal("bgm_night", music.clip.name);
			Assert.True(Shown("Night") && Shown("ParticleNightStar"));
			Assert.False(Shown("Night2") || Shown("BirdObject(Clone)") || Shown("Vehicle1"));
			Do("click SummaryMenu2", "wait 3");
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);
			Assert.True(Shown("DoorClosed") && Shown("RoomName") && Shown("SideBarBackground"));
			Assert.Equal("1 Days", Text("DayCounter"));

			// Effects off in the options: none plays until they are on again.
			Do("click Options", "click Sfx", "click Close", "wait 2");
			Assert.False(SoundManager.IsEnabledSfx);
			Do("click Shop", "click ShopClose");
			Assert.False(Effects().Exists(Playing));
			Do("click Options", "click Sfx", "click Close");
			Assert.True(SoundManager.IsEnabledSfx);
			Assert.True(Effects().Exists(Playing));
		}

		/// <summary>
		/// An effect counts as playing only if its object is active and its AudioSource is playing.
		/// </summary>
		static bool Playing(GameObject effect)
		{
			return effect.activeSelf && effect.GetComponent<AudioSource>().isPlaying;
		}

		static List<GameObject> Effects()
		{
			List<GameObject> all = new List<GameObject>();
			// Playing under the sound manager, or waiting in the pool.
			foreach (MonoBehaviour owner in new MonoBehaviour[] { SoundManager.Instance, SpawnManager.Instance })
			{
				// The true argument includes inactive children, so idle pooled effects are counted
				// with the playing ones.
				foreach (SfxController sfx in owner.GetComponentsInChildren<SfxController>(true))
				{
					if (sfx.GetComponent<PoolObjectConfig>() != null)
					{
						all.Add(sfx.gameObject);
					}
				}
			}
			return all;
		}

		[Fact]
		public void TheDebugToolsCheckSpritesStepTheFactorLockTheCursorAndDrawTheSplash()
		{
			// The sprite checker's report goes to the console, so output is buffered to be
			// searched; the finally block restores the console even when an assertion fails.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				Do("wait 3", "load DebugTools", "click CHECK");
				Assert.Contains("Missing count:0/8", log.ToString());
				Assert.Equal("item_antacid_2731x1536", GameObject.Find("SpriteSample").GetComponent<UISprite>().spriteName);
				// With this prefix no sprite name matches, so all 8 are missing and each missing
				// name is logged on its own line.
				GameObject.Find("SpriteChecker").GetComponent<DBSpriteChecker>().PrefixName = "icon_";
				Do("click CHECK");
				Assert.Contains("Missing count:8/8", log.ToString());
				Assert.Contains("\nicon_antacid_2731x1536\n", log.ToString());

				// Two adds and one subtract must leave the factor at 710.
				Do("click AddButton", "click AddButton", "click SubtractButton");
				Assert.Equal(710f, DebugScript.factor);

				GUITexture cursor = GameObject.Find("Cursor").guiTexture;
				// Escape toggles: the first press locks and hides the cursor, the second shows and
				// frees it.
				Do("key escape");
				Assert.True(Screen.lockCursor);
				Assert.False(cursor.enabled);
				Do("key escape");
				Assert.True(cursor.enabled && !Screen.lockCursor);
				Assert.DoesNotContain("[error]", log.ToString());
			}
			finally
			{
				Console.SetOut(console);
			}
		}

		[Fact]
		public void TheCameraIsClampedToLimitsThatGrowWithRoomsAndZoom()
		{
			Night();
			// Moves far larger than the world clamp to the right limit and to y 0.
			CameraController.MoveCamera(DIRECTION.RIGHT, 1000f);
			CameraController.MoveCamera(DIRECTION.DOWN, 1000f);
			Assert.Equal(new Vector2(DranorelScreen.MAX_X_LIMIT, 0f), (Vector2)Main);
			float right = Main.x;

			// A room two floors up and further right widens the view.
			RoomController room = GameObject.Find("Reception").GetComponentInParent<RoomController>();
			// Placing the reception at column 3, floor 2 pushes the room limit to that grid
			// position, which the clamped view then reaches.
			room.Grid = new Vector2(3f, 2f);
			DranorelScreen.ReloadNewRoomBuild(room);
			Vector2 far = Rooms.Grid.PositionFromStart(room.Grid);
			CameraController.MoveCamera(DIRECTION.RIGHT, 1000f);
			CameraController.MoveCamera(DIRECTION.DOWN, 1000f);
			Assert.True(far.x > right);
			Assert.Equal(far, (Vector2)Main);
			Assert.Equal(far.y, CameraCollection.Background.transform.position.y, 3);
			// Rooms lower in the same column widen nothing: the limit and the street stay.
			BackgroundMarker[] sets = GameObject.Find("BackgroundDynamicImage").GetComponentsInChildren<BackgroundMarker>();
			room.Grid = new Vector2(3f, 1f);
			DranorelScreen.ReloadNewRoomBuild(room);
			// Reloading twice checks that repeated reloads add no background sets either.
			DranorelScreen.ReloadNewRoomBuild(room);
			Assert.Equal(far.x, DranorelScreen.MaxFromRoom.x);
			Assert.Equal(sets, GameObject.Find("BackgroundDynamicImage").GetComponentsInChildren<BackgroundMarker>());

			CameraController.MoveCamera(DIRECTION.LEFT, 1000f);
			CameraController.MoveCamera(DIRECTION.UP, 1000f);
			Assert.Equal(Vector2.zero, (Vector2)Main);
			// Zoomed out, the view keeps further from the start: two units right and one up per unit of size.
			CameraController.Zoom(true, 4f);
			Assert.Equal(new Vector2(8f, 4f), (Vector2)Main);
			Assert.Equal(5f, DranorelScreen.ZoomFactor);
		}

		/// <summary>
		/// The last shown name in list order wins, so if two skies show during a change, the later
		/// one counts; null if none shows.
		/// </summary>
		static string Current()
		{
			string current = null;
			foreach (string name in new[] { "Night", "Morning", "Noon", "Evening", "Night2" })
			{
				if (Shown(name))
				{
					current = name;
				}
			}
			return current;
		}

		[Fact]
		public void AnEffectGoesBackToTheAudioPoolWhenItEndsAndIsReused()
		{
			Night();
			// A 0.2-second clip ends within the half-second wait, so the effect can return to the
			// pool.
			AudioClip clip = new AudioClip();
			clip.length = 0.2f;
			int before = Effects().Count;
			SoundManager.Instance.PlaySfx(clip, false);
			List<GameObject> effects = Effects();
			GameObject effect = effects.Find(delegate(GameObject go) { return go.activeSelf && go.GetComponent<AudioSource>().clip == clip; });
			Assert.True(effect != null && effect.GetComponent<AudioSource>().isPlaying);
			// A newly taken pool object is not marked dirty.
			Assert.False(effect.GetComponent<PoolObjectConfig>().IsDirty);
			Do("wait 0.5");
			Assert.False(effect.activeSelf);
			Assert.Equal("Audio", effect.transform.parent.name);

			// A free copy serves its own prefab only; reused, it is marked dirty and put where it is played.
			GameObject other;
			// Made inside the prefab scope so it can be handed to the pool's Create as a prefab.
			using (Engine.PrefabScope())
			{
				other = new GameObject("Other");
			}
			// Asked for a different prefab, the pool does not hand out the free audio effect.
			Assert.NotSame(effect, SpawnManager.Instance.GetPool("Audio").Create(other, null, Vector3.zero, Quaternion.identity));
			Vector3 pos = new Vector3(1f, 2f, 3f);
			SoundManager.Instance.PlaySfx(clip, pos, true);
			Assert.True(effect.activeSelf && effect.GetComponent<AudioSource>().loop);
			Assert.True(effect.GetComponent<PoolObjectConfig>().IsDirty);
			Assert.Equal(pos, effect.transform.position);
			// The count of effect objects is unchanged: the second sound reused the pooled one
			// instead of making a new one.
			Assert.Equal(effects.Count, Effects().Count);
		}
	}
}
