/// <summary>
/// The bloom with lens glare post effect, which BloomWithLensGlarePostEffectSettings configure.
/// Nothing is drawn here, so it holds nothing.
/// </summary>
public class BloomWithLensGlarePostEffect
{
}
