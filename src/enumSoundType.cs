/// <summary>
/// Sound kinds for AudioManager: a BGM stops other BGMs, while an SE overlaps them.
/// </summary>
public enum enumSoundType
{
	BGM,
	SE
}
