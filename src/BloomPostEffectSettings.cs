/// <summary>
/// Base of the settings of the bloom post effects.
/// </summary>
public abstract class BloomPostEffectSettings : PostEffectSettings
{
}
