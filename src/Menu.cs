using UnityEngine;

/// <summary>
/// Shows one of its child screens at a time: "Game", "Win" or "Failed".
/// </summary>
public class Menu : MonoBehaviour
{
	public static Menu Instance;
	public GameObject ActiveMenuScreen;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The GUI scale, 1 at a screen height of 1080.
	/// </summary>
	public static float getScale()
	{
		return Screen.height / 1080f;
	}

	public void ShowScreen(string screenName)
	{
		foreach (Transform screen in transform)
			screen.gameObject.SetActive(screen.gameObject.name == screenName);
		ActiveMenuScreen = transform.Find(screenName).gameObject;
	}
}
