/// <summary>
/// The chromatic aberration post effect, which ChromaticAberrationPostEffectSettings configure.
/// Nothing is drawn here, so it holds nothing.
/// </summary>
public class ChromaticAberrationPostEffect
{
}
