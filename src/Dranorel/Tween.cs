/*
 * Static helpers around iTween. Stamping scales an object in from twenty times its current scale.
 * Slide and SlideOffQuest move objects using caller-supplied hashtables and store a callback under
 * the "dranorelCallback" key. Those hashtables are modified in place.
 */
using System.Collections;
using UnityEngine;

namespace Dranorel
{
    public sealed class Tween : Object
    {
        /// <summary>
        /// Start-scale multiplier for Stamping; an object at scale 1 begins at 20 and shrinks back
        /// to 1 over the given time.
        /// </summary>
        const float STAMPING_MAGNIFICATION = 20.0f;

        public static void Stamping(GameObject go, float time, Callback<TweenState> callback)
        {

            iTween.ScaleFrom(go, iTween.Hash(
                "time", time, 
                "x", go.transform.localScale.x * STAMPING_MAGNIFICATION,
                "y", go.transform.localScale.y * STAMPING_MAGNIFICATION,
                "DranorelCallback", callback));

        }

        public static void Stamping(GameObject go, float time)
        {

            iTween.ScaleFrom(go, iTween.Hash(
                "time", time,
                "x", go.transform.localScale.x * STAMPING_MAGNIFICATION,
                "y", go.transform.localScale.y * STAMPING_MAGNIFICATION));

        }
        
        public static void Slide(GameObject go, Hashtable htbl, Callback<TweenState> callback)
        {
            // Adds a local-space move only when the caller gave no "islocal" value, so an explicit
            // false is kept.
            if (!htbl.ContainsKey("islocal")) {
                htbl.Add("islocal", true);
            }

            // Any callback already in the table is replaced by the one passed in.
            if (!htbl.ContainsKey("dranorelCallback")) {
                htbl.Add("dranorelCallback", callback);
            }
            else {
                htbl["dranorelCallback"] = callback;
            }

            iTween.MoveTo(go, htbl);
        }

        public static void SlideOffQuest(GameObject questMenuInfo, GameObject questEnvelop, 
            Hashtable questMenuInfoHtbl, Hashtable questEnvelopHtbl, 
            Callback<TweenState> callback, Callback<TweenState> EnvelopCallback)
        {

            // Envelop
            if (!questEnvelopHtbl.ContainsKey("dranorelCallback"))
            {
                questEnvelopHtbl.Add("dranorelCallback", EnvelopCallback);
            }
            else
            {
                questEnvelopHtbl["dranorelCallback"] = EnvelopCallback;
            }

            // Quest Menu Info
            if (!questMenuInfoHtbl.ContainsKey("dranorelCallback"))
            {
                questMenuInfoHtbl.Add("dranorelCallback", callback);
            }
            else
            {
                questMenuInfoHtbl["dranorelCallback"] = callback;
            }

            // Both moves start in the same call, and each object reports through its own callback.
            iTween.MoveTo(questMenuInfo, questMenuInfoHtbl);
            iTween.MoveTo(questEnvelop, questEnvelopHtbl);
        }

		/// <summary>
		/// Passes the table through unchanged, with no default local-space flag and no callback.
		/// </summary>
		public static void Slide(GameObject go, Hashtable goal)
        {
            iTween.MoveTo(go, goal);
        }

    }
}
