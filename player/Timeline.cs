using UnityEngine;

namespace Host
{
	/// <summary>
	/// Stands in for an animation clip that ends with an event: once its object has been shown for the clip's
	/// length, the event's message goes to the receiver. Showing the object again replays it.
	/// </summary>
	public class Timeline : MonoBehaviour
	{
		public float Length = 1f;
		public GameObject Receiver;
		public string Message;

		float _played;
		bool _fired;

		public static Timeline After(GameObject go, float seconds, GameObject receiver, string message)
		{
			Timeline t = go.AddComponent<Timeline>();
			t.Length = seconds;
			t.Receiver = receiver;
			t.Message = message;
			return t;
		}

		void OnEnable()
		{
			_played = 0f;
			_fired = false;
		}

		void Update()
		{
			if (_fired)
			{
				return;
			}
			_played += Time.deltaTime;
			if (_played >= Length)
			{
				_fired = true;
				Receiver.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
