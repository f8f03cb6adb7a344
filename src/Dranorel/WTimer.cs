/*
 * A static game clock that counts ticks on a managed coroutine and turns a fixed number of ticks
 * into a day. Start loads durations from Configure and the day count from Log, computes ticks per
 * day and launches TimerTick through TaskRunner. Each tick broadcasts the tick count and a TICK
 * update. The last tick of a day broadcasts the day count, stops the timer and saves. Pause and
 * Resume freeze the clock through Time.timeScale and the TaskRunner, while the ticker-only pair
 * skips ticks without stopping time.
 */
using UnityEngine;
using System.Collections;
using Dranorel.Event;
namespace Dranorel {
	public static class WTimer {
		public enum ListeningMode { DAY=0, TICK };
		public  static float _tickInSeconds	= 1.0f;
		private static float _dayInSeconds	= 60.0f;
		public static bool ShouldNotEndDay = false;

		private static bool _isTimerTicked	= false;
		private static bool _isTickPause	= false;
		private static float _timeScale		= 0.0f;
		private static int _daysTicked		= 0;
		private static int _ticked			= 0;
		private static int _maxTickPerDay	= 0;
		public static void Start() {
            if (!_isTimerTicked)
            {
                Debug.Log("[WTIMER] START TIMER");
                LoadTimer();
                _isTimerTicked = true;
                // Fixed at start as a rounded ratio: 60-second days of 1-second ticks give 60, and
                // a Timer.Extra of 15 gives 75.
                _maxTickPerDay = Mathf.RoundToInt(DayInSeconds / TickInSeconds);
                Debug.Log("_maxTickPerDay: " + _maxTickPerDay);
                TaskRunner.Instance.RunManaged(TimerTick());
            }
            else
            {
                // A second Start while running throws instead of launching another coroutine.
                throw new UnityEngine.MissingComponentException("Timer already started.");
            }
		}
		public static void Pause() {
			if (_isTimerTicked) {
				// Saved so Resume and resetTimeScale can restore the scale; a second Pause keeps it.
				if (Time.timeScale != 0) _timeScale = Time.timeScale;
				Time.timeScale = 0;
				TaskRunner.Instance.PauseManaged();
			}
		}
		public static void PauseTickerOnly() {
			if (_isTimerTicked) {
				_isTickPause = true;
			}
		}
		public static void ResumeTickerOnly() {
			if (_isTimerTicked) {
				_isTickPause = false;
			}
		}
		public static void Resume() {
			if (_isTimerTicked) {
				Time.timeScale = _timeScale;
				TaskRunner.Instance.ResumeManaged();
			} else {
				// Resuming a stopped timer starts it, which reloads the configuration.
				Start();
			}
		}
		public static void resetTimeScale() {
			// Does nothing until Pause has saved a nonzero scale; otherwise restores it, clears
			// the tick state and stops the timer.
			if (_timeScale != 0) {
				Time.timeScale = _timeScale;
				_ticked = 0;
				_isTickPause = false;
                ShouldNotEndDay = false;
                Stop();
			}
		}

		public static void Stop() {
			// Only clears the flag; a coroutine waiting on a tick still finishes that tick, then
			// exits at the loop check.
			_isTimerTicked = false;
		}

		public static bool IsTicked {get {return _isTimerTicked;}}
		private static IEnumerator TimerTick () {
			Debug.Log("[WTIMER] START COROUTINE TIMER!!");
			
			while (_isTimerTicked) {
				// WaitForSeconds uses scaled time, so Pause's zero timeScale also holds this wait.
				yield return new WaitForSeconds(_tickInSeconds);
	            if (!_isTickPause)
	            {
	                _ticked++;                    
	            }
				else continue;
				NamedDispatcher<int>.Broadcast(Name.TickTicked, _ticked, Event.Type.RequireListener);
				if (_ticked == _maxTickPerDay) {
                    while (ShouldNotEndDay) yield return new WaitForFixedUpdate();
                    _daysTicked ++;
					NamedDispatcher<int>.Broadcast(Name.DayTicked, _daysTicked, Event.Type.RequireListener);
					_isTimerTicked = false;
					NamedDispatcher<ListeningMode>.Broadcast(Name.UpdateOnTimer, ListeningMode.TICK, Event.Type.RequireListener);
					SaveTimer();
					break;
				} else NamedDispatcher<ListeningMode>.Broadcast(Name.UpdateOnTimer, ListeningMode.TICK, Event.Type.RequireListener);
			}
			// Clearing the count after exit makes the next Start begin a fresh day.
			_ticked = 0;
		}
		public static void SaveTimer() {
			Log.SetInt("DaysOpen.Days",_daysTicked);
			Configure.Flush();
		}
		public static void LoadTimer() {
			// Each current value serves as the default, so a value set before Start survives when
			// its key is absent; Timer.Extra is truncated to whole seconds and added to the day
			// length.
			_dayInSeconds = Configure.GetFloat("Timer.DayPerSeconds", _dayInSeconds);
			_tickInSeconds = Configure.GetFloat("Timer.TickPerSeconds", _tickInSeconds);
			_daysTicked = Log.GetInt("DaysOpen.Days", _daysTicked);
			int extra = (int)Configure.GetFloat("Timer.Extra", 0);
			_dayInSeconds += extra;
		}

		/// <summary>
		/// Gets or sets the seconds per tick.
		/// Only applied while the timer is not running.
		/// </summary>
		/// <value>The seconds per tick.</value>
		public static float TickInSeconds {
			get {return _tickInSeconds;}
			set {
				if (!_isTimerTicked) {
					_tickInSeconds = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the seconds per day.
		/// Only applied while the timer is not running.
		/// </summary>
		/// <value>The seconds per day.</value>
		public static float DayInSeconds {
			get {return _dayInSeconds;}
			set {
				if (!_isTimerTicked) {
					_dayInSeconds = value;
				}
			}
		}
		public static int DaysTicked {
			get{ return _daysTicked;}
		}
		public static int Ticked {
			get{ return _ticked;}
		}
		public static int MaxTicksPerDay {
			get {return _maxTickPerDay;}
		}
		public static void Reset() {
			_daysTicked = 0;
			_ticked = 0;
			// Zeroes both counts and resets the task runner, but leaves the running flag
			// unchanged.
			TaskRunner.ResetTaskRunner ();
		}
		
	}
}
