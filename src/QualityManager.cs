/*
 * Maps the device's graphics tier to a quality category and applies it app-wide.
 * SetupQualityCategoryForCurrentDevice reads the tier and picks a category. SetupQualityCategory
 * then sets Unity's quality level, the shader LOD cap, the static feature flags exposed here and
 * PlayerOutfitManager's flags. Until setup runs, the getters return the field initializers'
 * defaults.
 */
using UnityEngine;

public class QualityManager
{
    /// <summary>
    /// Values after LowEnd are implicit: Average is 3, HiEnd 4, UltraHigh 5 and Invalid 6.
    /// DoNotChange has no case in SetupQualityCategory, so passing it leaves every setting as it
    /// was.
    /// </summary>
    public enum EQualityCategory
    {
        DoNotChange = 0,
        UltraLow = 1,
        LowEnd = 2,
        Average,
        HiEnd,
        UltraHigh,
        Invalid
    }

    public enum EScreenType
    {
        PhoneScreen = 0,
        TabletScreen = 1
    }

    /// <summary>
    /// These defaults match no single category: dynamic shadows and the dynamic font start off,
    /// while the hi-res font, crowd and sideline elements start on.
    /// </summary>
    private static bool _useDynamicShadows = false;
    public static bool UseDynamicShadows
    {
        get { return _useDynamicShadows; }
    }

    private static bool _useExtraUISpecialEffects = true;
    public static bool UseExtraUISpecialEffects
    {
        get { return _useExtraUISpecialEffects; }
    }

    private static bool _useExtraSounds = true;
    public static bool UseExtraSounds
    {
        get { return _useExtraSounds; }
    }

    private static bool _useDynamicFont = false;
    public static bool UseDynamicFont
    {
        get { return _useDynamicFont; }
    }

    private static bool _useHiResFont = true;
    public static bool UseHiResFont
    {
        get { return _useHiResFont; }
    }

    private static bool _useAnimatedCrowd = true;
    public static bool UseAnimatedCrowd
    {
        get { return _useAnimatedCrowd; }
    }

    private static bool _useSidelineElements = true;
    public static bool UseSidelineElements
    {
        get { return _useSidelineElements; }
    }

    private static bool _useHighResAnimatedCrowdRenderTextures = true;
    public static bool UseHighResAnimatedCrowdRenderTextures
    {
        get { return _useHighResAnimatedCrowdRenderTextures; }
    }

    private static bool _usePostProcess = false;
    public static bool UsePostProcess
    {
        get { return _usePostProcess; }
    }

    /// <summary>
    /// Tiers 0–2 map to LowEnd, 3 to Average, 4 to HiEnd and 5 to UltraHigh; any other value falls
    /// back to Average. The getter reads the tier on each access.
    /// </summary>
    private static EQualityCategory QualityCategoryForCurrentDevice
    {
        get
        {
            AndroidQuality gfxTier = AndroidQualitySettings.Quality;
            switch (gfxTier.Tier)
            {
                case 0:
                case 1:
                case 2:
                    //low-end mobile
                    return EQualityCategory.LowEnd;
                case 3:
                    //average mobile
                    return EQualityCategory.Average;
                case 4:
                    //hi-end mobile
                    return EQualityCategory.HiEnd;
                case 5:
                    //ultra-hi end
                    return EQualityCategory.UltraHigh;
                default:
                    return EQualityCategory.Average;
            }
        }
    }

    /// <summary>
    /// Uses the current pixel height, so orientation matters. A screen 720 wide and 1280 high
    /// counts as a tablet, while the same screen in landscape has height 720 and counts as a phone.
    /// </summary>
    public static EScreenType CurrentScreenSizeType
    {
        get
        {
            EScreenType type = EScreenType.PhoneScreen;

            if (Screen.height >= 1280)
            {
                type = EScreenType.TabletScreen;
            }

            return type;
        }
    }

    /// <summary>
    /// The public entry point; the method that applies a category is private.
    /// </summary>
    public static void SetupQualityCategoryForCurrentDevice()
    {
        SetupQualityCategory(QualityCategoryForCurrentDevice);
    }

	/// <summary>
	/// Each case assigns every flag, so the result never depends on the previously applied
	/// category. SetQualityLevel takes an index into the project's quality levels, and true applies
	/// expensive changes at once. Shader.globalMaximumLOD stops subshaders whose LOD is above the
	/// cap from being used, so 201 excludes a subshader at 300.
	/// </summary>
	private static void SetupQualityCategory(EQualityCategory qualityCategory)
	{
		switch(qualityCategory)
		{
            // Same settings as LowEnd except for the lower shader LOD cap of 101.
            case EQualityCategory.UltraLow:
                {
                    QualitySettings.SetQualityLevel( 0, true );
                    Shader.globalMaximumLOD = 101;
                    _useDynamicShadows = false;
                    _useExtraUISpecialEffects = false;
                    _useExtraSounds = false;
                    _useHiResFont = false;
                    _useDynamicFont = false;
                    _useAnimatedCrowd = false;
                    _useSidelineElements = false;
                    _useHighResAnimatedCrowdRenderTextures = false;
                    _usePostProcess = false;

                    PlayerOutfitManager.UseMultipleBodytypes = false;
                    PlayerOutfitManager.UseHighResRenderTextures = false;
                    PlayerOutfitManager.UseSeparateDefenseTextures = false;
                    PlayerOutfitManager.UseSeparateOffenseTextures = false;
                }
                break;
			case EQualityCategory.LowEnd:
			    {
                    QualitySettings.SetQualityLevel( 0, true );
			        Shader.globalMaximumLOD = 201;
			        _useDynamicShadows             = false;
			        _useExtraUISpecialEffects      = false;
                    _useExtraSounds                = false;
			        _useHiResFont                  = false;
			        _useDynamicFont                = false;
			        _useAnimatedCrowd              = false;
			        _useSidelineElements           = false;
			        _useHighResAnimatedCrowdRenderTextures = false;
			        _usePostProcess                = false;

			        PlayerOutfitManager.UseMultipleBodytypes = false;
			        PlayerOutfitManager.UseHighResRenderTextures = false;
			        PlayerOutfitManager.UseSeparateDefenseTextures = false;
			        PlayerOutfitManager.UseSeparateOffenseTextures = false;
			    }
				break;
			case EQualityCategory.Average:
			    {
			        QualitySettings.SetQualityLevel( 1, true );
			        Shader.globalMaximumLOD = 201;
			        _useDynamicShadows             = true;
			        _useExtraUISpecialEffects      = true;
                    _useExtraSounds                = true;
			        // Hi-res fonts are used only on tablet-height screens; see
			        // CurrentScreenSizeType.
			        if (CurrentScreenSizeType == EScreenType.PhoneScreen) _useHiResFont = false;
			        else _useHiResFont = true;
                    _useDynamicFont = true;
			        _useAnimatedCrowd              = false;
			        _useSidelineElements           = false;
			        _useHighResAnimatedCrowdRenderTextures = false;
			        _usePostProcess                = false;

			        PlayerOutfitManager.UseMultipleBodytypes = false;
			        PlayerOutfitManager.UseHighResRenderTextures = false;
			        PlayerOutfitManager.UseSeparateDefenseTextures = false;
			        // The only outfit option enabled at this level.
			        PlayerOutfitManager.UseSeparateOffenseTextures = true;
			    }
				break;
			// Raises the shader cap to 401 and enables the crowd, sideline elements, high-res
			// crowd textures and every outfit option.
			case EQualityCategory.HiEnd:
			    {
			        QualitySettings.SetQualityLevel( 2, true );
			        Shader.globalMaximumLOD = 401;
			        _useDynamicShadows             = true;
			        _useExtraUISpecialEffects      = true;
                    _useExtraSounds                = true;
			        if (CurrentScreenSizeType == EScreenType.PhoneScreen) _useHiResFont = false;
			        else _useHiResFont = true;
                    _useDynamicFont = true;
			        _useAnimatedCrowd              = true;
			        _useSidelineElements           = true;
			        _useHighResAnimatedCrowdRenderTextures = true;
			        _usePostProcess                = false; //just don't give them the AA type postprocess

			        PlayerOutfitManager.UseMultipleBodytypes = true;
			        PlayerOutfitManager.UseHighResRenderTextures = true;
			        PlayerOutfitManager.UseSeparateDefenseTextures = true;
			        PlayerOutfitManager.UseSeparateOffenseTextures = true;
			    }
				break;
			// Invalid shares the top settings, and this is the only case that turns on
			// post-processing.
			case EQualityCategory.UltraHigh:
            case EQualityCategory.Invalid:
			    {
			        QualitySettings.SetQualityLevel( 3, true );
			        Shader.globalMaximumLOD = 1001;
			        _useDynamicShadows             = true;
			        _useExtraUISpecialEffects      = true;
                    _useExtraSounds                = true;
			        _useHiResFont                  = true;
                    _useDynamicFont                = true;
			        _useAnimatedCrowd              = true;
			        _useSidelineElements           = true;
			        _useHighResAnimatedCrowdRenderTextures = true;
			        _usePostProcess                = true;

			        PlayerOutfitManager.UseMultipleBodytypes = true;
			        PlayerOutfitManager.UseHighResRenderTextures = true;
			        PlayerOutfitManager.UseSeparateDefenseTextures = true;
			        PlayerOutfitManager.UseSeparateOffenseTextures = true;
			    }
				break;
		}
	}
	
	/// <summary>
	/// Reports the category the device maps to now, which need not be the one last applied, along
	/// with a few live Unity settings.
	/// </summary>
	public static string DebugString()
	{
		return 		"\nQualityManager: " +
                    " quality category: " + QualityCategoryForCurrentDevice +
					"\nQualitySettings.masterTextureLimit: " + QualitySettings.masterTextureLimit +
					"\nQualitySettings.blendWeights: " +		QualitySettings.blendWeights +
					"\nShader.globalMaximumLOD: " +			Shader.globalMaximumLOD +
					"\nUseDynamicShadows: " +					UseDynamicShadows;
	}
}
