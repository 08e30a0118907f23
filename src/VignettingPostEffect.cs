/// <summary>
/// The vignetting post effect, which VignettingPostEffectSettings configure.
/// Nothing is drawn here, so it holds nothing.
/// </summary>
public class VignettingPostEffect
{
}
