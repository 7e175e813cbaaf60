/// <summary>
/// Settings of one level; MinuteCounter starts each round's countdown from TimeToComplete.
/// </summary>
[System.Serializable]
public class LevelData
{
	[UnityEngine.Tooltip("Seconds the round lasts")]
	public float TimeToComplete;
}
