using UnityEngine;

/// <summary>
/// Fades the alpha of the object's Renderer material, to 0 on FadeOut and to 1 on FadeIn.
/// </summary>
public class FadeScript : MonoBehaviour
{
	[Tooltip("Alpha per second")]
	public float fadeSpeed = 1;
	private float targetAlpha = 1;

	public void FadeOut()
	{
		targetAlpha = 0;
	}

	public void FadeIn()
	{
		targetAlpha = 1;
	}

	public void FadeInstant(bool fadeOut)
	{
		targetAlpha = fadeOut ? 0 : 1;
		SetAlpha(targetAlpha);
	}

	void Update()
	{
		if (GetComponent<Renderer>())
			SetAlpha(Mathf.MoveTowards(GetComponent<Renderer>().material.color.a, targetAlpha, fadeSpeed * Time.deltaTime));
	}

	void SetAlpha(float alpha)
	{
		if (GetComponent<Renderer>())
			GetComponent<Renderer>().material.color.a = alpha;
	}
}
