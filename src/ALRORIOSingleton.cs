using UnityEngine;

/// <summary>
/// Keeps the one instance of T in I, set when it wakes.
/// </summary>
public class ALRORIOSingleton<T> : MonoBehaviour where T : ALRORIOSingleton<T>
{
	public static T I;

	protected virtual void Awake()
	{
		I = (T)this;
	}
}
