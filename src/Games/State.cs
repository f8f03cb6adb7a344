/*
 * Tracks the current game phase in static state and passes each change on to listeners. The
 * component's Awake creates the per-state observer table and wires ResponsiveDisable and
 * ResponsiveEnable to the Response flag, and OnDestroy clears everything. Adding an observer or
 * setting Current needs Awake to have run, since both use that table. Setting Current updates the
 * day flags, records Last and resumes or pauses WTimer for some phases. It then calls that state's
 * observers, ChangeCallback, Apps.MemClean and the GameStateChangeBetween and GameStateChanged
 * broadcasts, in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Object = UnityEngine.Object;



namespace Games
{
    public class State : MonoBehaviour
    {
        public enum Type 
        {
            // CAUTION
            // jangan sembarangan mengubah / menukar posisi enum.
            // ini akan berakibat pada method dari unity yaitu onClick.
            // tambahkan pada bagian paling bawah untuk amannya.
	        BUILDING_PHASE = 0, 
	        DIAGNOSE_PHASE = 1,
	        PAUSE = 2, 
	        SUMMARY = 3, 
	        TUTORIAL_BUILDING = 4, 
	        TUTORIAL_DIAGNOSE = 5, 
	        LEVELING_POPUP = 6,
            AWARD_COMIC_PHASE = 7,
            ROOM_BUILD_CHECK = 8,
            ENDING_COMIC_PHASE = 9,
            SPLASHSCREEN = 10,
            /// <summary>
            /// These aliases all equal BUILDING_PHASE, so they match its switch case, its observer
            /// entry and any comparison with it.
            /// </summary>
            DAY_START = BUILDING_PHASE,
            NONE = BUILDING_PHASE,
            None = BUILDING_PHASE,
            WAITING = BUILDING_PHASE
        };

        private static bool _isStartOfDay;
        private static bool _isEndOfDay;
        private static Type _current;
        private static bool _isAtNight;
        /// <summary>
        /// Set by the ResponsiveDisable and ResponsiveEnable broadcasts, including the ones the
        /// Current setter sends itself.
        /// </summary>
        public static bool Response = false;
        private static Dictionary<Type, Callback> _callbackList;
        public static Callback<Type> ChangeCallback;
        public static Type Last;

		private void Awake (){
            _callbackList = new Dictionary<Type, Callback>();
			NamedDispatcher.AddListener(Name.ResponsiveDisable, Disable);
			NamedDispatcher.AddListener(Name.ResponsiveEnable, Enable);
		}

        void Disable (){
            Response = false;
        }
        
		void Enable (){
            Response = true;
        }

		private void OnDestroy (){
            Response = false;
            _isAtNight = false;
            _isEndOfDay = false;
            _isStartOfDay = false;
            _callbackList = null;
            ChangeCallback = null;
            // ResetState writes the fields directly, so no callbacks or broadcasts fire on
            // teardown.
            ResetState();
        }

        public static bool IsStartOfDay { get { return _isStartOfDay; } }

        public static bool IsEndOfDay { get { return _isEndOfDay; } }

        public static bool IsAtNight { get { return _isAtNight; } }

        public static void RemoveChangeState(Callback<Type> cb)
        {
            if (ChangeCallback != null)
            {
                ChangeCallback -= cb;
            }
        }

        /// <summary>
        /// Handlers are combined, so a handler added twice runs twice per change.
        /// </summary>
        public static void AddChangeState(Callback<Type> cb)
        {
            if (ChangeCallback == null)
            {
                ChangeCallback = cb;
                return;
            }
            ChangeCallback += cb;
        }

        public static void RemoveObserveState(Type state, Callback cb)
        {
            if (_callbackList == null) return;
            if (!_callbackList.ContainsKey(state)) return;

            // Removing the last handler leaves a null entry, which the Current setter skips.
            _callbackList[state] -= cb;
        }

        /// <summary>
        /// A state with no entry gets one, and later handlers for it are combined and run together
        /// in the setter.
        /// </summary>
        public static void AddObserveState(Type state, Callback cb)
        {
            if (_callbackList.ContainsKey(state))
            {
                _callbackList[state] += cb;
                return;
            }

            _callbackList.Add(state, cb);
        }

        public static Type Current
        {
            get { return _current; }
            set 
            {
                // Example: DIAGNOSE_PHASE sets start of day; SUMMARY then sets end of day and
                // clears start of day; BUILDING_PHASE then sets night, while end of day stays true
                // until the next diagnose phase.
                if (value == Type.SUMMARY && _isStartOfDay)
                {
                    _isEndOfDay = true;
                    _isStartOfDay = false;
                }
                else if (value == Type.BUILDING_PHASE || value == Type.TUTORIAL_BUILDING)
                {
                    _isAtNight = true;
                }
                else if (value == Type.DIAGNOSE_PHASE || value == Type.TUTORIAL_DIAGNOSE)
                {
                    _isAtNight = _isEndOfDay = false;
                    _isStartOfDay = true;
                }

                // Last is taken before the new value is stored, so it names the previous phase;
                // setting the same phase twice makes both values equal.
                Last = _current;
                _current = value;

                switch (value) 
                {
                    case Type.DIAGNOSE_PHASE:
                        // Both diagnose phases re-enable response and resume the timer, undoing
                        // what PAUSE does.
                        NamedDispatcher.Broadcast(Name.ResponsiveEnable, Dranorel.Event.Type.RequireListener);
                        WTimer.Resume();
                        break;
                    case Type.BUILDING_PHASE:
                        break;
                    case Type.PAUSE:
                        NamedDispatcher.Broadcast(Name.ResponsiveDisable, Dranorel.Event.Type.RequireListener);
                        WTimer.Pause();
                        break;
                    case Type.SUMMARY:
                        break;
                    case Type.TUTORIAL_DIAGNOSE:
                        NamedDispatcher.Broadcast(Name.ResponsiveEnable, Dranorel.Event.Type.RequireListener);
                        WTimer.Resume();
                        break;
                    case Type.ROOM_BUILD_CHECK:
                        break;
                    case Type.SPLASHSCREEN:
                        break;
                    default:
                        break;
                }

	            Callback observers;
                if (_callbackList.TryGetValue(value, out observers) && observers != null)
                {
                    observers();
                }

                if (ChangeCallback != null)
                {
                    ChangeCallback(value);
                }

                Apps.MemClean();

                // Listeners of GameStateChangeBetween get the previous and the new phase, and
                // CheckBeforeDiagnoseMenu uses this to catch the building-to-diagnose change.
                NamedDispatcher<Type, Type>.Broadcast(Name.GameStateChangeBetween, Last, value);
                NamedDispatcher<Type>.Broadcast(Name.GameStateChanged, value);
            }
        }

        public static void Set(Type state)
        {
            Current = state;
        }

        private void ResetState()
        {
            _current = Type.BUILDING_PHASE;
            Last = Type.BUILDING_PHASE;
        }

        
    }
}
