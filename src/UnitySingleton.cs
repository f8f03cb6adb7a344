using UnityEngine;

/// <summary>
/// One instance per scene. The first to wake is Instance, a later one destroys itself, and one is
/// made on first use when the scene holds none.
/// </summary>
public class UnitySingletonNonPersistent<T> : Dranorel.DranorelBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (_instance == null)
		{
			_instance = this as T;
		}
		else if (_instance != this)
		{
			Debug.LogWarning("[Singleton] A second " + typeof(T).Name + " destroys itself");
			Destroy(gameObject);
		}
	}
}

/// <summary>
/// As UnitySingletonNonPersistent, but the instance outlives scene loads.
/// </summary>
public class UnitySingletonPersistent<T> : UnitySingletonNonPersistent<T> where T : MonoBehaviour
{
	protected override void Awake()
	{
		base.Awake();
		if (Instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
