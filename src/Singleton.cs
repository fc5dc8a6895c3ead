using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance, reached through the static self that Awake sets.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static T self;

	protected virtual void Awake()
	{
		self = (T)this;
	}
}
