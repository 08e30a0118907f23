/// <summary>
/// The depth of field post effect, which DepthOfFieldPostEffectSettings configure.
/// Nothing is drawn here, so it holds nothing.
/// </summary>
public class DepthOfFieldPostEffect
{
}
