/*
 * Plays the game's sound effects, announcer voice-overs, music stingers and crowd audio, and runs
 * timed playback and crowd-volume ramps from a per-frame Update. Init must run first: it reads the
 * quality setting that decides whether stingers and voice-overs load, fetches each effect by name
 * from SoundManager.Instance into two dictionaries, then matches those names against AudioSources
 * under a named pool GameObject so single effects can be stopped. Play methods either fire an
 * effect at once or queue it in a delay list that Update counts down. Crowd audio uses
 * AudioSources owned by GameplayManager.Instance, and the ramp fields shared by
 * StartBackgroundCrowd, SetBackgroundCrowdVolumeGradual, the pause pair and Update move its volume
 * toward a target each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.SoundManager;

public class GameSoundManager{

	/// <summary>
	/// Each value here is used twice: LoadAudio passes it to SoundManager.Instance.GetEffect, and
	/// QuerySoundPools compares it with GameObject names in the pool hierarchy. The string value is
	/// what counts, not the constant's name, so a renamed asset needs its value changed here.
	/// </summary>
	private const string ResourcesConfigName_BallDeflected = "BallDeflected";
	private const string ResourcesConfigName_BallPassed = "BallPassed";
	private const string ResourcesConfigName_BallPitched = "BallPitched";
	private const string ResourcesConfigName_BigTackle = "BigTackle";
	private const string ResourcesConfigName_BlockingGrunt01 = "BlockingGrunt01";
	private const string ResourcesConfigName_BlockingGrunt02 = "BlockingGrunt02";
	private const string ResourcesConfigName_BlockingGrunt03 = "BlockingGrunt03";
	private const string ResourcesConfigName_BlockingGrunt04 = "BlockingGrunt04";
	private const string ResourcesConfigName_RefWhistle = "RefWhistle";
	private const string ResourcesConfigName_StandardTackle = "StandardTackle";

	/// <summary>
	/// Announcer names, loaded only inside LoadAudio's bUseVoiceOvers block.
	/// </summary>
	private const string ResourcesConfigName_HeresTheKickOff_v1 = "HeresTheKickOff_v1";
	private const string ResourcesConfigName_ItsAnOnsideKick_v1 = "ItsAnOnsideKick_v1";
	private const string ResourcesConfigName_FirstDown = "FirstDown";
	private const string ResourcesConfigName_FourthDown = "FourthDown";
	private const string ResourcesConfigName_ThirdDown = "ThirdDown";
	private const string ResourcesConfigName_Touchdown = "Touchdown";
	private const string ResourcesConfigName_TheyreGoingForTwo2 = "TheyreGoingForTwo2";
	private const string ResourcesConfigName_HugeGain_v1 = "HugeGain_v1";
	private const string ResourcesConfigName_Fumble1 = "Fumble1";
	private const string ResourcesConfigName_GreatPunt1 = "GreatPunt1";
	private const string ResourcesConfigName_HeDidntMakeIt = "HeDidntMakeIt";
	private const string ResourcesConfigName_HeMissedIt1 = "HeMissedIt1";
	private const string ResourcesConfigName_HeDroppedIt_v1 = "HeDroppedIt_v1";
	private const string ResourcesConfigName_HeScrambles = "HeScrambles";
	private const string ResourcesConfigName_Incomplete = "Incomplete";
	private const string ResourcesConfigName_Interception1 = "Interception1";
	private const string ResourcesConfigName_ItsGood1 = "ItsGood1";
	private const string ResourcesConfigName_PoorPunt1 = "PoorPunt1";
	private const string ResourcesConfigName_Sacked = "Sacked";
	private const string ResourcesConfigName_Touchback2 = "Touchback2";
	private const string ResourcesConfigName_Safety1 = "Safety1";
	private const string ResourcesConfigName_ThatsTheGame = "ThatsTheGame";
	
	/// <summary>
	/// These quarterback calls and the knocked-back grunt are also loaded inside the bUseVoiceOvers
	/// block, so they are absent when voice-overs are off.
	/// </summary>
	private const string ResourcesConfigName_hike_01 = "hike_01";
	private const string ResourcesConfigName_hike_02 = "hike_02";
	private const string ResourcesConfigName_ready = "ready";
	private const string ResourcesConfigName_set = "set";
	private const string ResourcesConfigName_ooph = "ooph";


	/// <summary>
	/// Music stinger names, loaded only when bUsePostPlayStingers is true; LoadAudio maps these
	/// three and the next three to stingerLong1 to stingerLong6 in that order.
	/// </summary>
	private const string ResourcesConfigName_PopSting4 = "PopSting4";
	private const string ResourcesConfigName_PopSting11 = "PopSting11";
	private const string ResourcesConfigName_Stinger4 = "Stinger4";
	private const string ResourcesConfigName_Chicago_Map = "Chicago_Map";
	private const string ResourcesConfigName_LA_Map = "LA_Map";
	private const string ResourcesConfigName_Midwest_Map2 = "Midwest_Map2";

	/// <summary>
	/// Short stinger names; LoadAudio maps these together with the two below that start with Swagga
	/// to the stingerShort fields, so the order here is not the order of the fields.
	/// </summary>
	private const string ResourcesConfigName_PopSting1a = "PopSting1a";
	private const string ResourcesConfigName_PopSting5 = "PopSting5";
	private const string ResourcesConfigName_PopSting9b = "PopSting9b";
	private const string ResourcesConfigName_Crunk_Map2 = "Crunk_Map2";

	private const string ResourcesConfigName_Swagga_Battle = "Swagga_Battle";
	private const string ResourcesConfigName_Swagga_Map = "Swagga_Map";
	private const string ResourcesConfigName_click = "click";
	
	/// <summary>
	/// Interface sound names, loaded on every LoadAudio call whatever the quality setting.
	/// </summary>
	private const string ResourcesConfigName_currency_purchased = "currency_purchased";
	private const string ResourcesConfigName_UI_impact_stinger = "UI_impact_stinger";
	private const string ResourcesConfigName_UI_slide = "UI_slide_1";
	private const string ResourcesConfigName_upgraded_1 = "upgraded_1";
	private const string ResourcesConfigName_UI_Scroll = "UI_Scroll";
	private const string ResourcesConfigName_UI_Player_Locked = "UI_Player_Locked";

	/// <summary>
	/// Volume units per second for the crowd ramp in Update, used for both raising and lowering: at
	/// 1 a change from 0 to 1 takes one second, at 0.125 it takes eight seconds.
	/// </summary>
	private const float FAST_CROWD_RAMP_UP_SPEED_PER_SECOND = 1f;
	private const float SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND = 0.125f;

	/// <summary>
	/// GameObject.Find looks up this name among active GameObjects; if nothing matches, soundPools
	/// stays empty and StopSoundEffect logs an error for every reference.
	/// </summary>
	private const string SoundManagerPoolsGameObjectName = "ZZZ_SoundManagerPools";

	/// <summary>
	/// Bounds of the random delay, in seconds, before a post-play stinger starts once it has been
	/// queued.
	/// </summary>
	public const float  MIN_STINGER_DELAY = 0.25f;	
	public const float  MAX_STINGER_DELAY = 0.5f;
	public const float	CROWD_MISC_SHORT_DELAY = 0.1f;

	/// <summary>
	/// Keys for effectReferenceDict and soundPools. A member whose effect is not loaded has no
	/// entry in either dictionary, so GetSoundEffect returns null for it and PlaySoundEffect does
	/// nothing.
	/// </summary>
	public enum SoundEffectReference
	{
		stingerLong1,
		stingerLong2,
		stingerLong3,
		stingerLong4,
		
		stingerShort1,
		stingerShort2,
		stingerShort3,
		stingerShort4,
		
		uiClick,
		uiCurrencyPurchased,
		uiStinger,
		uiUpgrade,
		uiScroll,
		uiPlayerLocked,
		
		// GAMEPLAY SOUNDS
		ballDeflected,
		ballPassed,
		ballPitched,
		bigTackle,
		blockingGrunt1,
		blockingGrunt2,
		blockingGrunt3,
		blockingGrunt4,
		refWhistle,
		standardTackle,
		
		HeresTheKickOff1,
		ItsAnOnsideKick1,
		FirstDown,
		FourthDown,
		ThirdDown,
		Touchdown,
		TheyreGoingForTwo2,
		HugeGain1,
		Fumble1,
		GreatPunt1,
		HeDidntMakeIt,
		HeMissedIt1,
		HeDroppedIt1,
		HeScrambles,
		Incomplete,
		Interception1,
		ItsGood1,
		PoorPunt1,
		Sacked,
		Touchback2,
		Safety1,
		ThatsTheGame,

		Hike1,
		Hike2,
		Ready,
		Set,

		KnockedBack,

		// NEW STINGERS
		stingerLong5,
		stingerLong6,

		stingerShort5,
		stingerShort6,
		uiSlide,	
		
		/// <summary>
		/// Count is never added to either dictionary, so QuerySoundPools passes over it when it
		/// iterates all enum values.
		/// </summary>
		Count
	}
	
	/// <summary>
	/// One AudioSource per reference, found by QuerySoundPools; StopSoundEffect reads it. It is
	/// null until Init runs, so StopSoundEffect requires Init first.
	/// </summary>
	Dictionary<SoundEffectReference, AudioSource> soundPools = null;
	
	/// <summary>
	/// Filled by LoadAudio with each loaded effect. It is null before Init, so GetSoundEffect and
	/// both PlaySoundEffect overloads require Init first.
	/// </summary>
	Dictionary<SoundEffectReference, ISoundEffect> effectReferenceDict = null;
	/// <summary>
	/// Reverse lookup from a loaded effect to the config name it was fetched with. QuerySoundPools
	/// uses it to find the pool GameObject of the same name. Dictionary.Add would throw if two
	/// names ever yielded the same effect instance.
	/// </summary>
	Dictionary<ISoundEffect, string> iSoundEffectLoadDetails = null;
	/// <summary>
	/// Update does nothing while this is false. Init sets it only after every load step returns, so
	/// if a step throws, Update stays idle.
	/// </summary>
	private bool bIsInitialized = false;
	private GameObject soundManagerPools = null;
	/// <summary>
	/// Both flags are set from QualityManager.UseExtraSounds in QualitySettingsConfig. They decide
	/// which effects LoadAudio fetches, and the play methods check them again so they never touch a
	/// field that was not loaded.
	/// </summary>
	private bool bUseVoiceOvers = true;
	private bool bUsePostPlayStingers = true;
	
	public float fLoudestCrowdVol = 0.8f;
	public float fLoudCrowdVol = 0.65f;
	public float fPrettyLoudCrowdVol = 0.5f;
	public float fDecentCrowdVol = 0.35f;
	public float fCrowdVol = 0f;
	public float fSoftCrowdVol = 0.15f;
	public float fSoftCrowdVariance = 0.2f;
	public float fCrowdRampToLoudestTime = 1.25f;
	
	/// <summary>
	/// Populated only when bUsePostPlayStingers is true. The post-play stinger methods select among
	/// them by random index.
	/// </summary>
	private ISoundEffect stingerLong1 = null;
	private ISoundEffect stingerLong2 = null;
	private ISoundEffect stingerLong3 = null;
	private ISoundEffect stingerLong4 = null;
	private ISoundEffect stingerLong5 = null;
	private ISoundEffect stingerLong6 = null;

	private ISoundEffect stingerShort1 = null;
	private ISoundEffect stingerShort2 = null;
	private ISoundEffect stingerShort3 = null;
	private ISoundEffect stingerShort4 = null;
	private ISoundEffect stingerShort5 = null;
	private ISoundEffect stingerShort6 = null;
	
	/// <summary>
	/// Always loaded by LoadAudio. The PlayUI methods call them without a null check, so Init must
	/// run before any of them.
	/// </summary>
	private ISoundEffect uiClick = null;
	private ISoundEffect uiCurrencyPurchased = null;
	private ISoundEffect uiStinger = null;
	private ISoundEffect uiUpgrade = null;
	private ISoundEffect uiSlide = null;
	private ISoundEffect uiScroll = null;
	private ISoundEffect uiPlayerLocked = null;
	
	private ISoundEffect ballDeflected = null;
	private ISoundEffect ballPassed = null;
	private ISoundEffect ballPitched = null;
	private ISoundEffect bigTackle = null;
	private ISoundEffect blockingGrunt1 = null;
	private ISoundEffect blockingGrunt2 = null;
	private ISoundEffect blockingGrunt3 = null;
	private ISoundEffect blockingGrunt4 = null;
	private ISoundEffect refWhistle = null;
	private ISoundEffect standardTackle = null;
	
	
	/// <summary>
	/// Populated only when bUseVoiceOvers is true. Each method that plays one checks that flag
	/// first.
	/// </summary>
	private ISoundEffect HeresTheKickOff1 = null;
	private ISoundEffect ItsAnOnsideKick1 = null;
	private ISoundEffect FirstDown = null;
	private ISoundEffect FourthDown = null;
	private ISoundEffect ThirdDown = null;
	private ISoundEffect Touchdown = null;
	private ISoundEffect TheyreGoingForTwo2 = null;
	private ISoundEffect HugeGain1 = null;
	private ISoundEffect Fumble1 = null;
	private ISoundEffect GreatPunt1 = null;
	private ISoundEffect HeDidntMakeIt = null;
	private ISoundEffect HeMissedIt1 = null;
	private ISoundEffect HeDroppedIt1 = null;
	private ISoundEffect HeScrambles = null;
	private ISoundEffect Incomplete = null;
	private ISoundEffect Interception1 = null;
	private ISoundEffect ItsGood1 = null;
	private ISoundEffect PoorPunt1 = null;
	private ISoundEffect Sacked = null;
	private ISoundEffect Touchback2 = null;
	private ISoundEffect Safety1 = null;
	private ISoundEffect ThatsTheGame = null;
	private ISoundEffect Hike1 = null;
	private ISoundEffect Hike2 = null;
	private ISoundEffect Ready = null;
	private ISoundEffect Set = null;
	private ISoundEffect KnockedBack = null;
	
	/// <summary>
	/// One pending playback: the effect, the seconds left before it fires, and the position passed
	/// to Play. Update counts fTimeRemaining down.
	/// </summary>
	private class DelayedSoundEffect
	{
		public ISoundEffect sound;
		public float fTimeRemaining;
		public Vector3 v3Loc;
	}
	/// <summary>
	/// Created lazily by the first PlayDelayedSoundEffect call; Update skips the countdown while it
	/// is null.
	/// </summary>
	private List<DelayedSoundEffect> listDelayedSoundEffects = null;
	
	/// <summary>
	/// Shared by the short and long stinger methods, so playing either kind blocks both for ten
	/// seconds. It starts at 0, so no stinger plays in the first ten seconds after startup.
	/// </summary>
	float timeMusicStingerLastPlayed = 0.0f;
	/// <summary>
	/// Index of the last short and long stinger chosen; -1 means none yet, so the first draw is
	/// never shifted.
	/// </summary>
	int iShortStingerLast = -1;
	int iLongStingerLast = -1;

	/// <summary>
	/// True while the crowd ramp should run. Init, PauseBackgroundCrowd and Update (when
	/// GameplayManager.Instance is gone) clear it. StartBackgroundCrowd and UnpauseBackgroundCrowd
	/// set it.
	/// </summary>
	bool bBackgroundCrowdPlaying = false;
	/// <summary>
	/// Ramp state written by SetBackgroundCrowdVolumeGradual and consumed by Update: whether a ramp
	/// is active, its target volume and whether it uses the fast speed.
	/// </summary>
	bool bGradualChangeToBackgroundCrowdVolume = false;
	float fDesiredBackgroundCrowdVolume = 0f;
	bool bFastRampUpBackgroundCrowdVolume = false;	
	/// <summary>
	/// Crowd volume saved by PauseBackgroundCrowd and restored by UnpauseBackgroundCrowd. It stays
	/// at 0.2 if unpause is called before any pause.
	/// </summary>
	float fVolumeBeforePause = 0.2f;
	public float fWhistleDelay = 0.2f;
	public float fPostWhistleCommentDelay = 0.6f;
	
	/// <summary>
	/// Returns the loaded effect for a reference, or null when that reference was not loaded
	/// (stingers or voice-overs turned off, or Count).
	/// </summary>
	protected ISoundEffect GetSoundEffect(SoundEffectReference effect)
	{
		ISoundEffect result = null;
		if (effectReferenceDict.ContainsKey(effect))
		{
			result = effectReferenceDict[effect];
		}
	
		return result;
	}
	
	/// <summary>
	/// Plays a loaded effect at a position. Unloaded references are ignored silently rather than
	/// throwing.
	/// </summary>
	public void PlaySoundEffect(SoundEffectReference effect, Vector3 position)
	{
		ISoundEffect isound = GetSoundEffect(effect);
		if (isound != null)
		{
			isound.Play(position);
		}
	}
	
	public void PlaySoundEffect(GameSoundManager.SoundEffectReference effect)
	{
		ISoundEffect isound = GetSoundEffect(effect);
		
		if (isound != null)
		{
			isound.Play();
		}
	}
	
	/// <summary>
	/// Stops the pooled AudioSource for a reference if it is playing. A reference without a pool
	/// entry is logged as an error instead of being ignored, unlike PlaySoundEffect.
	/// </summary>
	public void StopSoundEffect(SoundEffectReference effect)
	{
		AudioSource audiosource = null;
		if (soundPools.ContainsKey(effect))
		{
			audiosource = soundPools[effect];
			if(audiosource != null && audiosource.isPlaying)
			{
				audiosource.Stop();
			}			
		}
		else
		{
			Debug.LogError("GameSoundManager.StopSoundEffect trying to stop SoundEffectReference named: " + effect.ToString() + ", but it does not exist in the soundPools Dictionary.");
		}
	}
	
	/// <summary>
	/// Safe to call again: the dictionaries are cleared and refilled, and crowd ramp tracking is
	/// reset.
	/// </summary>
	public void Init()
	{
		bIsInitialized = false;
		
		bBackgroundCrowdPlaying = false;
		bGradualChangeToBackgroundCrowdVolume = false;
		
		// The order matters. The quality flags must be set before LoadAudio reads them, and
		// LoadAudio must fill both dictionaries before QuerySoundPools uses them. The pool root
		// must also be found before QuerySoundPools searches under it.
		QualitySettingsConfig();
		LoadAudio();
		QuerySoundManagerPools();
		QuerySoundPools();
		
		bIsInitialized = true;
	}
	
	/// <summary>
	/// Both flags follow one quality switch: with extra sounds off, neither stingers nor
	/// voice-overs are loaded or played.
	/// </summary>
	private void QualitySettingsConfig()
	{
		if(QualityManager.UseExtraSounds)
		{
			bUsePostPlayStingers = true;
			bUseVoiceOvers = true;
			
		}
		else
		{
			bUsePostPlayStingers = false;
			bUseVoiceOvers = false;
		}	
		
		
	}
	
	/// <summary>
	/// Fetches each effect by config name, records the name against the effect and registers the
	/// effect under its enum reference. Later lookups, pool matching and playback all depend on
	/// these three steps.
	/// </summary>
	private void LoadAudio()
	{
		
		if (iSoundEffectLoadDetails == null)
		{
			iSoundEffectLoadDetails = new Dictionary<ISoundEffect, string>();
		}
		// Clearing both dictionaries before refilling is what lets Init run again, since
		// Dictionary.Add throws on a key that is already present.
		iSoundEffectLoadDetails.Clear();
		
		if (effectReferenceDict == null)
		{
			effectReferenceDict = new Dictionary<SoundEffectReference, ISoundEffect>();
		}
		
		effectReferenceDict.Clear();

		// When stingers are off, this block is skipped and the stinger fields keep whatever they
		// held before.
		if (bUsePostPlayStingers)
		{
			stingerLong1 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting4);
			iSoundEffectLoadDetails.Add(stingerLong1, ResourcesConfigName_PopSting4);
			effectReferenceDict.Add(SoundEffectReference.stingerLong1, stingerLong1);

			stingerLong2 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting11);
			iSoundEffectLoadDetails.Add(stingerLong2, ResourcesConfigName_PopSting11);
			effectReferenceDict.Add(SoundEffectReference.stingerLong2, stingerLong2);

			stingerLong3 = SoundManager.Instance.GetEffect(ResourcesConfigName_Stinger4);
			iSoundEffectLoadDetails.Add(stingerLong3, ResourcesConfigName_Stinger4);
			effectReferenceDict.Add(SoundEffectReference.stingerLong3, stingerLong3);

			stingerLong4 = SoundManager.Instance.GetEffect(ResourcesConfigName_Chicago_Map);
			iSoundEffectLoadDetails.Add(stingerLong4, ResourcesConfigName_Chicago_Map);
			effectReferenceDict.Add(SoundEffectReference.stingerLong4, stingerLong4);

			stingerLong5 = SoundManager.Instance.GetEffect(ResourcesConfigName_LA_Map);
			iSoundEffectLoadDetails.Add(stingerLong5, ResourcesConfigName_LA_Map);
			effectReferenceDict.Add(SoundEffectReference.stingerLong5, stingerLong5);

			stingerLong6 = SoundManager.Instance.GetEffect(ResourcesConfigName_Midwest_Map2);
			iSoundEffectLoadDetails.Add(stingerLong6, ResourcesConfigName_Midwest_Map2);
			effectReferenceDict.Add(SoundEffectReference.stingerLong6, stingerLong6);
			
			
			stingerShort1 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting1a);
			iSoundEffectLoadDetails.Add(stingerShort1, ResourcesConfigName_PopSting1a);
			effectReferenceDict.Add(SoundEffectReference.stingerShort1, stingerShort1);
			
			stingerShort2 = SoundManager.Instance.GetEffect(ResourcesConfigName_Crunk_Map2);
			iSoundEffectLoadDetails.Add(stingerShort2, ResourcesConfigName_Crunk_Map2);
			effectReferenceDict.Add(SoundEffectReference.stingerShort2, stingerShort2);
			
			stingerShort3 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting5);
			iSoundEffectLoadDetails.Add(stingerShort3, ResourcesConfigName_PopSting5);
			effectReferenceDict.Add(SoundEffectReference.stingerShort3, stingerShort3);
			
			stingerShort4 = SoundManager.Instance.GetEffect(ResourcesConfigName_PopSting9b);
			iSoundEffectLoadDetails.Add(stingerShort4, ResourcesConfigName_PopSting9b);
			effectReferenceDict.Add(SoundEffectReference.stingerShort4, stingerShort4);

			stingerShort5 = SoundManager.Instance.GetEffect(ResourcesConfigName_Swagga_Battle);
			iSoundEffectLoadDetails.Add(stingerShort5, ResourcesConfigName_Swagga_Battle);
			effectReferenceDict.Add(SoundEffectReference.stingerShort5, stingerShort5);

			stingerShort6 = SoundManager.Instance.GetEffect(ResourcesConfigName_Swagga_Map);
			iSoundEffectLoadDetails.Add(stingerShort6, ResourcesConfigName_Swagga_Map);
			effectReferenceDict.Add(SoundEffectReference.stingerShort6, stingerShort6);
		}
		
		// Interface and gameplay effects below are loaded on every call, regardless of the quality
		// flags.
		uiClick = SoundManager.Instance.GetEffect(ResourcesConfigName_click);
		iSoundEffectLoadDetails.Add(uiClick, ResourcesConfigName_click);
		effectReferenceDict.Add(SoundEffectReference.uiClick, uiClick);
		
		uiCurrencyPurchased = SoundManager.Instance.GetEffect(ResourcesConfigName_currency_purchased);
		iSoundEffectLoadDetails.Add(uiCurrencyPurchased, ResourcesConfigName_currency_purchased);
		effectReferenceDict.Add(SoundEffectReference.uiCurrencyPurchased, uiCurrencyPurchased);
		
		uiStinger = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_impact_stinger);
		iSoundEffectLoadDetails.Add(uiStinger, ResourcesConfigName_UI_impact_stinger);
		effectReferenceDict.Add(SoundEffectReference.uiStinger, uiStinger);
		uiSlide = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_slide);
		iSoundEffectLoadDetails.Add(uiSlide, ResourcesConfigName_UI_slide);
		effectReferenceDict.Add(SoundEffectReference.uiSlide, uiSlide);
		
		uiUpgrade = SoundManager.Instance.GetEffect(ResourcesConfigName_upgraded_1);
		iSoundEffectLoadDetails.Add(uiUpgrade, ResourcesConfigName_upgraded_1);
		effectReferenceDict.Add(SoundEffectReference.uiUpgrade, uiUpgrade);
		
		uiScroll = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_Scroll);
		iSoundEffectLoadDetails.Add(uiScroll, ResourcesConfigName_UI_Scroll);
		effectReferenceDict.Add(SoundEffectReference.uiScroll, uiScroll);
		
		uiPlayerLocked = SoundManager.Instance.GetEffect(ResourcesConfigName_UI_Player_Locked);
		iSoundEffectLoadDetails.Add(uiPlayerLocked, ResourcesConfigName_UI_Player_Locked);
		effectReferenceDict.Add(SoundEffectReference.uiPlayerLocked, uiPlayerLocked);
		
		// GAMEPLAY SOUNDS
		
		ballDeflected = SoundManager.Instance.GetEffect(ResourcesConfigName_BallDeflected);
		iSoundEffectLoadDetails.Add(ballDeflected, ResourcesConfigName_BallDeflected);
		effectReferenceDict.Add(SoundEffectReference.ballDeflected, ballDeflected);

		ballPassed = SoundManager.Instance.GetEffect(ResourcesConfigName_BallPassed);
		iSoundEffectLoadDetails.Add(ballPassed, ResourcesConfigName_BallPassed);
		effectReferenceDict.Add(SoundEffectReference.ballPassed, ballPassed);

		ballPitched = SoundManager.Instance.GetEffect(ResourcesConfigName_BallPitched);
		iSoundEffectLoadDetails.Add(ballPitched, ResourcesConfigName_BallPitched);
		effectReferenceDict.Add(SoundEffectReference.ballPitched, ballPitched);

		bigTackle = SoundManager.Instance.GetEffect(ResourcesConfigName_BigTackle);
		iSoundEffectLoadDetails.Add(bigTackle, ResourcesConfigName_BigTackle);
		effectReferenceDict.Add(SoundEffectReference.bigTackle, bigTackle);

		blockingGrunt1 = SoundManager.Instance.GetEffect(ResourcesConfigName_BlockingGrunt01);
		iSoundEffectLoadDetails.Add(blockingGrunt1, ResourcesConfigName_BlockingGrunt01);
		effectReferenceDict.Add(SoundEffectReference.blockingGrunt1, blockingGrunt1);

		blockingGrunt2 = SoundManager.Instance.GetEffect(ResourcesConfigName_BlockingGrunt02);
		iSoundEffectLoadDetails.Add(blockingGrunt2, ResourcesConfigName_BlockingGrunt02);
		effectReferenceDict.Add(SoundEffectReference.blockingGrunt2, blockingGrunt2);

		blockingGrunt3 = SoundManager.Instance.GetEffect(ResourcesConfigName_BlockingGrunt03);
		iSoundEffectLoadDetails.Add(blockingGrunt3, ResourcesConfigName_BlockingGrunt03);
		effectReferenceDict.Add(SoundEffectReference.blockingGrunt3, blockingGrunt3);

		blockingGrunt4 = SoundManager.Instance.GetEffect(ResourcesConfigName_BlockingGrunt04);
		iSoundEffectLoadDetails.Add(blockingGrunt4, ResourcesConfigName_BlockingGrunt04);
		effectReferenceDict.Add(SoundEffectReference.blockingGrunt4, blockingGrunt4);

		refWhistle = SoundManager.Instance.GetEffect(ResourcesConfigName_RefWhistle);
		iSoundEffectLoadDetails.Add(refWhistle, ResourcesConfigName_RefWhistle);
		effectReferenceDict.Add(SoundEffectReference.refWhistle, refWhistle);

		standardTackle = SoundManager.Instance.GetEffect(ResourcesConfigName_StandardTackle);
		iSoundEffectLoadDetails.Add(standardTackle, ResourcesConfigName_StandardTackle);
		effectReferenceDict.Add(SoundEffectReference.standardTackle, standardTackle);
		// END GAMEPLAY SOUNDS
		
		
		if(bUseVoiceOvers)
		{
		// When voice-overs are off, everything in this block is skipped, including the hike,
		// ready, set and knocked-back sounds, and the matching enum references have no dictionary
		// entries.
		HeresTheKickOff1 = SoundManager.Instance.GetEffect(ResourcesConfigName_HeresTheKickOff_v1);
		iSoundEffectLoadDetails.Add(HeresTheKickOff1, ResourcesConfigName_HeresTheKickOff_v1);
		effectReferenceDict.Add(SoundEffectReference.HeresTheKickOff1, HeresTheKickOff1);

		ItsAnOnsideKick1 = SoundManager.Instance.GetEffect(ResourcesConfigName_ItsAnOnsideKick_v1);
		iSoundEffectLoadDetails.Add(ItsAnOnsideKick1, ResourcesConfigName_ItsAnOnsideKick_v1);
		effectReferenceDict.Add(SoundEffectReference.ItsAnOnsideKick1, ItsAnOnsideKick1);

		FirstDown = SoundManager.Instance.GetEffect(ResourcesConfigName_FirstDown);
		iSoundEffectLoadDetails.Add(FirstDown, ResourcesConfigName_FirstDown);
		effectReferenceDict.Add(SoundEffectReference.FirstDown, FirstDown);

		ThirdDown = SoundManager.Instance.GetEffect(ResourcesConfigName_ThirdDown);
		iSoundEffectLoadDetails.Add(ThirdDown, ResourcesConfigName_ThirdDown);
		effectReferenceDict.Add(SoundEffectReference.ThirdDown, ThirdDown);

		FourthDown = SoundManager.Instance.GetEffect(ResourcesConfigName_FourthDown);
		iSoundEffectLoadDetails.Add(FourthDown, ResourcesConfigName_FourthDown);
		effectReferenceDict.Add(SoundEffectReference.FourthDown, FourthDown);

		Touchdown = SoundManager.Instance.GetEffect(ResourcesConfigName_Touchdown);
		iSoundEffectLoadDetails.Add(Touchdown, ResourcesConfigName_Touchdown);
		effectReferenceDict.Add(SoundEffectReference.Touchdown, Touchdown);

		TheyreGoingForTwo2 = SoundManager.Instance.GetEffect(ResourcesConfigName_TheyreGoingForTwo2);
		iSoundEffectLoadDetails.Add(TheyreGoingForTwo2, ResourcesConfigName_TheyreGoingForTwo2);
		effectReferenceDict.Add(SoundEffectReference.TheyreGoingForTwo2, TheyreGoingForTwo2);

		HugeGain1 = SoundManager.Instance.GetEffect(ResourcesConfigName_HugeGain_v1);
		iSoundEffectLoadDetails.Add(HugeGain1, ResourcesConfigName_HugeGain_v1);
		effectReferenceDict.Add(SoundEffectReference.HugeGain1, HugeGain1);

		Fumble1 = SoundManager.Instance.GetEffect(ResourcesConfigName_Fumble1);
		iSoundEffectLoadDetails.Add(Fumble1, ResourcesConfigName_Fumble1);
		effectReferenceDict.Add(SoundEffectReference.Fumble1, Fumble1);

		GreatPunt1 = SoundManager.Instance.GetEffect(ResourcesConfigName_GreatPunt1);
		iSoundEffectLoadDetails.Add(GreatPunt1, ResourcesConfigName_GreatPunt1);
		effectReferenceDict.Add(SoundEffectReference.GreatPunt1, GreatPunt1);
		
		HeDidntMakeIt = SoundManager.Instance.GetEffect(ResourcesConfigName_HeDidntMakeIt);
		iSoundEffectLoadDetails.Add(HeDidntMakeIt, ResourcesConfigName_HeDidntMakeIt);
		effectReferenceDict.Add(SoundEffectReference.HeDidntMakeIt, HeDidntMakeIt);
		
		HeMissedIt1 = SoundManager.Instance.GetEffect(ResourcesConfigName_HeMissedIt1);
		iSoundEffectLoadDetails.Add(HeMissedIt1, ResourcesConfigName_HeMissedIt1);
		effectReferenceDict.Add(SoundEffectReference.HeMissedIt1, HeMissedIt1);
		
		HeDroppedIt1 = SoundManager.Instance.GetEffect(ResourcesConfigName_HeDroppedIt_v1);
		iSoundEffectLoadDetails.Add(HeDroppedIt1, ResourcesConfigName_HeDroppedIt_v1);
		effectReferenceDict.Add(SoundEffectReference.HeDroppedIt1, HeDroppedIt1);
		
		HeScrambles = SoundManager.Instance.GetEffect(ResourcesConfigName_HeScrambles);
		iSoundEffectLoadDetails.Add(HeScrambles, ResourcesConfigName_HeScrambles);
		effectReferenceDict.Add(SoundEffectReference.HeScrambles, HeScrambles);
		
		
		Incomplete = SoundManager.Instance.GetEffect(ResourcesConfigName_Incomplete);
		iSoundEffectLoadDetails.Add(Incomplete, ResourcesConfigName_Incomplete);
		effectReferenceDict.Add(SoundEffectReference.Incomplete, Incomplete);
		
		Interception1 = SoundManager.Instance.GetEffect(ResourcesConfigName_Interception1);
		iSoundEffectLoadDetails.Add(Interception1, ResourcesConfigName_Interception1);
		effectReferenceDict.Add(SoundEffectReference.Interception1, Interception1);
		
		ItsGood1 = SoundManager.Instance.GetEffect(ResourcesConfigName_ItsGood1);
		iSoundEffectLoadDetails.Add(ItsGood1, ResourcesConfigName_ItsGood1);
		effectReferenceDict.Add(SoundEffectReference.ItsGood1, ItsGood1);
		
		PoorPunt1 = SoundManager.Instance.GetEffect(ResourcesConfigName_PoorPunt1);
		iSoundEffectLoadDetails.Add(PoorPunt1, ResourcesConfigName_PoorPunt1);
		effectReferenceDict.Add(SoundEffectReference.PoorPunt1, PoorPunt1);
		
		Sacked = SoundManager.Instance.GetEffect(ResourcesConfigName_Sacked);
		iSoundEffectLoadDetails.Add(Sacked, ResourcesConfigName_Sacked);
		effectReferenceDict.Add(SoundEffectReference.Sacked, Sacked);
		
		Touchback2 = SoundManager.Instance.GetEffect(ResourcesConfigName_Touchback2);
		iSoundEffectLoadDetails.Add(Touchback2, ResourcesConfigName_Touchback2);
		effectReferenceDict.Add(SoundEffectReference.Touchback2, Touchback2);
		
		Safety1 = SoundManager.Instance.GetEffect(ResourcesConfigName_Safety1);
		iSoundEffectLoadDetails.Add(Safety1, ResourcesConfigName_Safety1);
		effectReferenceDict.Add(SoundEffectReference.Safety1, Safety1);
		
		ThatsTheGame = SoundManager.Instance.GetEffect(ResourcesConfigName_ThatsTheGame);
		iSoundEffectLoadDetails.Add(ThatsTheGame, ResourcesConfigName_ThatsTheGame);
		effectReferenceDict.Add(SoundEffectReference.ThatsTheGame, ThatsTheGame);

		Hike1 = SoundManager.Instance.GetEffect(ResourcesConfigName_hike_01);
		iSoundEffectLoadDetails.Add(Hike1, ResourcesConfigName_hike_01);
		effectReferenceDict.Add(SoundEffectReference.Hike1, Hike1);

		Hike2 = SoundManager.Instance.GetEffect(ResourcesConfigName_hike_02);
		iSoundEffectLoadDetails.Add(Hike2, ResourcesConfigName_hike_02);
		effectReferenceDict.Add(SoundEffectReference.Hike2, Hike2);

		Set = SoundManager.Instance.GetEffect(ResourcesConfigName_set);
		iSoundEffectLoadDetails.Add(Set, ResourcesConfigName_set);
		effectReferenceDict.Add(SoundEffectReference.Set, Set);

		Ready = SoundManager.Instance.GetEffect(ResourcesConfigName_ready);
		iSoundEffectLoadDetails.Add(Ready, ResourcesConfigName_ready);
		effectReferenceDict.Add(SoundEffectReference.Ready, Ready);

		KnockedBack = SoundManager.Instance.GetEffect(ResourcesConfigName_ooph);
		iSoundEffectLoadDetails.Add(KnockedBack, ResourcesConfigName_ooph);
		effectReferenceDict.Add(SoundEffectReference.KnockedBack, KnockedBack);
		}
	}
	
	/// <summary>
	/// GameObject.Find returns null when no active object has this name; QuerySoundPools then
	/// leaves soundPools empty.
	/// </summary>
	private void QuerySoundManagerPools()
	{
		soundManagerPools = GameObject.Find(SoundManagerPoolsGameObjectName);
	}
	
	/// <summary>
	/// Builds soundPools by pairing each loaded reference with an AudioSource whose parent
	/// GameObject has the same name as the effect's config name.
	/// </summary>
	private void QuerySoundPools()
	{
		if (soundPools == null)
		{
			soundPools = new Dictionary<GameSoundManager.SoundEffectReference, AudioSource>();
		}
		
		// Cleared even when the pool root is missing, so a failed lookup on a repeated Init leaves
		// no stale sources behind.
		soundPools.Clear();
		
		ISoundEffect ise = null;
		if (soundManagerPools == null)
		{
			return;
		}
		AudioSource[] atArray;
		// Passing true includes AudioSources on inactive children, so pooled objects that are
		// switched off still match.
		atArray = soundManagerPools.GetComponentsInChildren<AudioSource>(true);
		AudioSource at = null;
		
		// Enum.GetValues covers every member. Count and any reference that was not loaded give a
		// null effect and are skipped.
		foreach (SoundEffectReference ser in System.Enum.GetValues(typeof(SoundEffectReference)) )
		{
			ise = GetSoundEffect(ser);
			if (ise != null)
			{
				if (atArray != null)
				{
					for (int atIndex = 0; atIndex < atArray.Length; atIndex++)
					{
						at = atArray[atIndex];
						if (at != null)
						{
							// The match is on the name of the AudioSource's immediate parent, not
							// the AudioSource's own GameObject. For example, an effect loaded as
							// "RefWhistle" pairs with a source whose parent is named RefWhistle.
							if (at.transform.parent.gameObject.name == iSoundEffectLoadDetails[ise])
							{
								soundPools.Add(ser, at);
								// Only the first matching source is kept per reference; break also
								// avoids a duplicate-key throw from Add.
								break;
							}				
						}				
					}
					
				}			
			}		
		}
	}
	
	public void Stop()
	{
	}
	
	/// <summary>
	/// This is a plain class with no engine callbacks, so Update runs only when its owner calls it
	/// each frame. The delayed effects and the crowd ramp advance only through these calls.
	/// </summary>
	public void Update()
	{
		if (bIsInitialized)
		{
			float fTimeElapsedSinceLastFrame;
			if (listDelayedSoundEffects != null)
			{
				fTimeElapsedSinceLastFrame = Time.deltaTime;
				int count = listDelayedSoundEffects.Count;
				// Walking backwards lets entries be removed during the loop without skipping the
				// one that moves into the freed slot.
				for ( int i = count-1; i >= 0; i-- )
				{
					DelayedSoundEffect d = listDelayedSoundEffects[i];
					// An effect fires in the frame whose deltaTime covers its remaining time. For
					// example, a 0.3 s delay at 0.1 s frames goes 0.3 to 0.2 to 0.1 and then plays
					// on the third frame. A zero or negative delay fires on the next Update.
					if ( d.fTimeRemaining <= fTimeElapsedSinceLastFrame )
					{
						d.sound.Play(d.v3Loc);
						listDelayedSoundEffects.Remove(d);
					}
					else
					{
						d.fTimeRemaining -= fTimeElapsedSinceLastFrame;
					}
				}
			}			
			
			// Moves the crowd volume toward fDesiredBackgroundCrowdVolume by at most deltaTime
			// times the chosen speed per frame, in either direction.
			if ( bBackgroundCrowdPlaying && bGradualChangeToBackgroundCrowdVolume )
			{
				fTimeElapsedSinceLastFrame = Time.deltaTime;
				
				float volumeChangeAmountThisFrame;
				if ( bFastRampUpBackgroundCrowdVolume )
				{
					volumeChangeAmountThisFrame = fTimeElapsedSinceLastFrame * FAST_CROWD_RAMP_UP_SPEED_PER_SECOND;	
				}
				else
				{
					volumeChangeAmountThisFrame = fTimeElapsedSinceLastFrame * SLOW_CROWD_RAMP_UP_SPEED_PER_SECOND;
				}
		
				// If the gameplay manager is gone there is no crowd source to adjust, so ramp
				// tracking stops until StartBackgroundCrowd or UnpauseBackgroundCrowd sets it
				// again.
				if ( GameplayManager.Instance != null )
				{
					float currentBackgroundCrowdVolume = GameplayManager.Instance.AudioBackgroundCrowd.volume;
					if (fDesiredBackgroundCrowdVolume > currentBackgroundCrowdVolume)
					{
						// When the gap is larger than one step, the volume takes the step;
						// otherwise it snaps to the target and the ramp ends. For example, going
						// from 0.2 to 0.5 at the slow speed takes 0.3 / 0.125 = 2.4 s, and at the
						// fast speed 0.3 s.
						if (fDesiredBackgroundCrowdVolume - currentBackgroundCrowdVolume > volumeChangeAmountThisFrame)
						{
							GameplayManager.Instance.AudioBackgroundCrowd.volume += volumeChangeAmountThisFrame;
						}
						else
						{
							GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
							bGradualChangeToBackgroundCrowdVolume = false;
						}
					}
					else
					{
						if (currentBackgroundCrowdVolume - fDesiredBackgroundCrowdVolume > volumeChangeAmountThisFrame)
						{
							GameplayManager.Instance.AudioBackgroundCrowd.volume -= volumeChangeAmountThisFrame;
						}
						else
						{
							GameplayManager.Instance.AudioBackgroundCrowd.volume = fDesiredBackgroundCrowdVolume;
							bGradualChangeToBackgroundCrowdVolume = false;
						}
					}
				}
				else
				{
					bBackgroundCrowdPlaying = false;
				}
			}
		}		
	}

	/// <summary>
	/// Queues an effect to play at pos after fDelay seconds of scaled frame time, counted down in
	/// Update. Nothing plays unless Update keeps being called.
	/// </summary>
	private void PlayDelayedSoundEffect(ISoundEffect soundEffect, Vector3 pos, float fDelay)
	{		
		if (listDelayedSoundEffects == null)
		{
			listDelayedSoundEffects = new List<DelayedSoundEffect>();
		}
		
		DelayedSoundEffect d = new DelayedSoundEffect();
		d.sound = soundEffect;
		d.v3Loc = pos;
		d.fTimeRemaining = fDelay;
		listDelayedSoundEffects.Add(d);
	}
	
	/// <summary>
	/// Plays at the origin; the field is loaded on every Init, so this only needs Init to have run.
	/// </summary>
	public void PlayUIClick()
	{
		uiClick.Play(Vector3.zero);

	}
	
	public void PlayUICurrencyPurchased()
	{
		uiCurrencyPurchased.Play(Vector3.zero);
	}
	
	public void PlayUIStinger()
	{
		uiStinger.Play(Vector3.zero);
	}
	
	public void PlayUISlide()
	{

		uiSlide.Play(Vector3.zero);
		
	}
	
	public void PlayUIUpgrade()
	{
		uiUpgrade.Play(Vector3.zero);

	}
	
	/// <summary>
	/// Clamps the target to the range 0.02 to 1. It starts the crowd source only if it is not
	/// already playing and the "sound" preference is 1, then always requests a ramp to the clamped
	/// volume.
	/// </summary>
	public void StartBackgroundCrowd(float fVolume, bool bFastRampUp)
	{
		if ( fVolume > 1f )
		{
			fVolume = 1f;
		}
		else if ( fVolume < 0.02f )
		{
			fVolume = 0.02f;
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so the crowd stays silent until "sound"
		// has been stored as 1.
		if (!GameplayManager.Instance.AudioBackgroundCrowd.isPlaying && PlayerPrefs.GetInt("sound")==1)
		{
			GameplayManager.Instance.AudioBackgroundCrowd.volume = fVolume;
			// PlayAudioSource raises any volume below 0.1 up to 0.1. For example, a start at 0.05
			// first sounds at 0.1, and the ramp requested next brings it down to 0.05.
			PlayAudioSource(GameplayManager.Instance.AudioBackgroundCrowd, 0f, fVolume);
			bBackgroundCrowdPlaying = true;
		}
		// bBackgroundCrowdPlaying is set above only when this call starts the source. If the
		// source was already playing, the flag keeps its prior value, and this ramp advances only
		// if that value is true.
		SetBackgroundCrowdVolumeGradual(fVolume, bFastRampUp);

	}
	
	/// <summary>
	/// Saves the current volume (0 if tracking is off), stops ramp tracking and mutes the source.
	/// The source is not stopped, so unpausing does not restart it.
	/// </summary>
	public void PauseBackgroundCrowd()
	{
		fVolumeBeforePause = CrowdCurrentVolume();
		bBackgroundCrowdPlaying = false;
		GameplayManager.Instance.AudioBackgroundCrowd.volume = 0f;
	}
	
	/// <summary>
	/// Sets the tracking flag first, because StartBackgroundCrowd sets it only when it starts the
	/// source. It then ramps fast from the muted level back to the saved volume; a saved 0 becomes
	/// 0.02 through StartBackgroundCrowd's clamp.
	/// </summary>
	public void UnpauseBackgroundCrowd()
	{
		bBackgroundCrowdPlaying = true;
		StartBackgroundCrowd(fVolumeBeforePause, true);		
	}
	
	/// <summary>
	/// Plays nothing unless the "sound" preference is 1. A delay of exactly 0 plays now; any other
	/// value goes to AudioSource.PlayDelayed, in seconds.
	/// </summary>
	public void PlayAudioSource(AudioSource source, float fDelay = 0f, float fVolume = 1f)
	{
		if ( PlayerPrefs.GetInt("sound") == 1)
		{
			SetAudioSourceVolumeImmediate(source, fVolume);
			if (fDelay != 0f)
			{
				source.PlayDelayed(fDelay);
			}
			else
			{
				source.Play();
			}
		}
	}
	
	/// <summary>
	/// Clamps to the range 0.1 to 1, so no source started through PlayAudioSource begins quieter
	/// than 0.1.
	/// </summary>
	private void SetAudioSourceVolumeImmediate(AudioSource source, float fVolume)
	{
		if (fVolume > 1f)
		{
			fVolume = 1f;
		}
		else if (fVolume < 0.1f)
		{
			fVolume = 0.1f;
		}
		
		source.volume = fVolume;
	}
	
	/// <summary>
	/// Clamps the target to the range 0 to 1. If it differs from the current volume, it stores the
	/// target and speed for Update to ramp toward; otherwise it cancels any ramp in progress.
	/// </summary>
	public void SetBackgroundCrowdVolumeGradual(float fVolume, bool bFastRampUp)
	{
		if ( fVolume > 1f )
		{
			fVolume = 1f;
		}
		else if ( fVolume < 0f )
		{
			fVolume = 0f;
		}
		
		// Exact float comparison: a target that differs only slightly still starts a ramp, which
		// Update then ends in one step by snapping.
		if ( fVolume != GameplayManager.Instance.AudioBackgroundCrowd.volume )
		{
			bGradualChangeToBackgroundCrowdVolume = true;
			fDesiredBackgroundCrowdVolume = fVolume;
			bFastRampUpBackgroundCrowdVolume = bFastRampUp;
		}
		else
		{
			if ( bGradualChangeToBackgroundCrowdVolume )
			{
				bGradualChangeToBackgroundCrowdVolume = false;
			}
		}
	}
	
	/// <summary>
	/// Reports 0 rather than the source's volume when tracking is off, so a pause taken while
	/// paused saves 0.
	/// </summary>
	public float CrowdCurrentVolume()
	{
		if (bBackgroundCrowdPlaying)
		{
			return GameplayManager.Instance.AudioBackgroundCrowd.volume;
		}
		return 0f;
	}
	
	/// <summary>
	/// Crowd reaction sources are optional on the gameplay manager; a missing one is skipped. Each
	/// plays at volume 1 through PlayAudioSource and so follows the "sound" preference.
	/// </summary>
	public void PlayCrowdExplosiveCheer()
	{
		if (GameplayManager.Instance.AudioCrowdBigCheer != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdBigCheer);
		}
	}
	
	public void PlayCrowdMediumCheer()
	{
		if (GameplayManager.Instance.AudioCrowdMediumCheer != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdMediumCheer);
		}
	}
	
	/// <summary>
	/// The delay is passed to AudioSource.PlayDelayed, so it runs on the audio clock, not the delay
	/// list in Update.
	/// </summary>
	public void PlayCrowdMediumCheer(float delay)
	{
		if (GameplayManager.Instance.AudioCrowdMediumCheer != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdMediumCheer, delay);
		}
	}
	
	public void PlayCrowdSmallCheer()
	{
		if (GameplayManager.Instance.AudioCrowdSmallCheer != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdSmallCheer);
		}
	}
	
	public void PlayCrowdExplosiveBoo()
	{
		if (GameplayManager.Instance.AudioCrowdBoo != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdBoo);
		}
	}
	
	public void PlayCrowdShortGroan()
	{
		if (GameplayManager.Instance.AudioCrowdGroan != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdGroan);
		}
	}
	
	public void PlayCrowdShortGroan(float delay)
	{
		if (GameplayManager.Instance.AudioCrowdGroan != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdGroan, delay);
		}
	}
	
	public void PlayCrowdShortSurprise()
	{
		if (GameplayManager.Instance.AudioCrowdSurprise != null)
		{
			PlayAudioSource(GameplayManager.Instance.AudioCrowdSurprise);
		}
	}
	
	/// <summary>
	/// Queues one of six short stingers if at least ten real seconds have passed since any stinger.
	/// realtimeSinceStartup ignores the time scale, so pausing the game does not hold back the
	/// cooldown.
	/// </summary>
	public void PlayShortPostPlayStinger(Vector3 pos)
	{
		if (bUsePostPlayStingers)
		{
			bool bEnoughTimeTransPassedSinceLastPlay = false;
			// The timestamp is updated only when a stinger is chosen, so calls during the cooldown
			// do not extend it.
			if (Time.realtimeSinceStartup - timeMusicStingerLastPlayed > 10.0f)
			{
				timeMusicStingerLastPlayed = Time.realtimeSinceStartup;
				bEnoughTimeTransPassedSinceLastPlay = true;
			}
			if (bEnoughTimeTransPassedSinceLastPlay)
			{
				// The integer overload of Random.Range excludes its upper bound, giving 0 to 5.
				int randomIndex = UnityEngine.Random.Range(0, 6);
				// A repeat of the last index is shifted to the next one, wrapping 5 to 0, so the
				// same stinger never plays twice in a row. For example, with last 2, a draw of 2
				// becomes 3, which gives 3 a chance of 2 in 6.
				if (randomIndex == iShortStingerLast)
				{
					randomIndex++;
					if (randomIndex > 5 )
					{
						randomIndex = 0;
					}
				}
				iShortStingerLast = randomIndex;
				
				ISoundEffect isound = null;
				// Indexes 3 and 4 choose stingerShort5 and stingerShort6, and 5 chooses
				// stingerShort4, so the index order is not the field order.
				if (randomIndex == 0)
				{
					isound = stingerShort1;
				}
				else if (randomIndex == 1)
				{
					isound = stingerShort2;
				}
				else if (randomIndex == 2)
				{
					isound = stingerShort3;
				}
				else if (randomIndex == 3)
				{
					isound = stingerShort5;
				}
				else if (randomIndex == 4)
				{
					isound = stingerShort6;
				}
				else
				{
					isound = stingerShort4;	
				}
				
				// The float overload draws a delay between 0.25 and 0.5 seconds; the stinger is
				// queued at Vector3.zero.
				float fDelay = UnityEngine.Random.Range(GameSoundManager.MIN_STINGER_DELAY, GameSoundManager.MAX_STINGER_DELAY);
				
				PlayDelayedSoundEffect(isound, Vector3.zero, fDelay);
			}
		}
	}
	
	/// <summary>
	/// Same cooldown, repeat shift and delay as the short version, over the long stingers. It
	/// shares the ten-second timestamp but keeps its own last index.
	/// </summary>
	public void PlayLongPostPlayStinger(Vector3 pos)
	{
		if (bUsePostPlayStingers)
		{
			bool bEnoughTimeTransPassedSinceLastPlay = false;
			if (Time.realtimeSinceStartup - timeMusicStingerLastPlayed > 10.0f)
			{
				timeMusicStingerLastPlayed = Time.realtimeSinceStartup;
				bEnoughTimeTransPassedSinceLastPlay = true;
			}
			if (bEnoughTimeTransPassedSinceLastPlay)
			{
				int randomIndex = UnityEngine.Random.Range(0, 6);
				if (randomIndex == iLongStingerLast)
				{
					randomIndex++;
					if (randomIndex > 5 )
					{
						randomIndex = 0;
					}
				}
				iLongStingerLast = randomIndex;
				
				ISoundEffect isound = null;
				if (randomIndex == 0)
				{
					isound = stingerLong1;
				}
				else if (randomIndex == 1)
				{
					isound = stingerLong2;
				}
				else if (randomIndex == 2)
				{
					isound = stingerLong3;
				}
				else if (randomIndex == 3)
				{
					isound = stingerLong5;
				}
				else if (randomIndex == 4)
				{
					isound = stingerLong6;
				}
				else
				{
					isound = stingerLong4;	
				}
				
				float fDelay = UnityEngine.Random.Range(GameSoundManager.MIN_STINGER_DELAY, GameSoundManager.MAX_STINGER_DELAY);
				
				PlayDelayedSoundEffect(isound, Vector3.zero, fDelay);
			}
		}
	}
	
	/// <summary>
	/// Voice-over gated because KnockedBack is loaded only inside LoadAudio's voice-over block.
	/// </summary>
	public void PlayKnockedBack()
	{
		if(bUseVoiceOvers)
		{
			KnockedBack.Play(Vector3.zero);
		}
	}
	
	public void PlayQBReady()
	{
		if(bUseVoiceOvers)
		{
			Ready.Play(Vector3.zero);
		}
	}
	
	public void PlayQBSet()
	{
		if(bUseVoiceOvers)
		{
			Set.Play(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Picks one of the two hike calls: a draw below 0.5 plays Hike2 and anything else plays Hike1.
	/// </summary>
	public void PlayQBHike()
	{
		if(bUseVoiceOvers)
		{
			float rnd = UnityEngine.Random.Range(0f,1f);
			if (rnd < 0.5f)
			{
				Hike2.Play(Vector3.zero);
			}
			else
			{
				Hike1.Play(Vector3.zero);
			}
		}
	}
	
	/// <summary>
	/// Splits a 0 to 1 draw into quarters: below 0.25 plays grunt 1, below 0.5 grunt 2, below 0.75
	/// grunt 3, else grunt 4. These grunts are loaded on every Init, so no flag is checked.
	/// </summary>
	public void PlayBlocking()
	{
		float rnd = UnityEngine.Random.Range(0f,1f);
		if (rnd < 0.25f)
		{
			blockingGrunt1.Play(Vector3.zero);
		}
		else if (rnd < 0.5f)
		{
			blockingGrunt2.Play(Vector3.zero);
		}
		else if (rnd < 0.75f)
		{
			blockingGrunt3.Play(Vector3.zero);
		}
		else
		{
			blockingGrunt4.Play(Vector3.zero);
		}
	}
	
	/// <summary>
	/// True plays the pass sound, false the pitch sound; both are always loaded.
	/// </summary>
	public void PlayPitchOrPass(bool bPass)
	{
		if (bPass)
		{
			ballPassed.Play(Vector3.zero);
		}
		else
		{
			ballPitched.Play(Vector3.zero);
		}
	}
	
	public void PlayCatchOrDeflection()
	{
		ballDeflected.Play(Vector3.zero);
	}
	
	public void PlayTackle(bool bBigTackle)
	{
		if (bBigTackle)
		{
			bigTackle.Play(Vector3.zero);
		}
		else
		{
			standardTackle.Play(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Not gated by a quality flag, since the whistle is always loaded. It plays at the given
	/// location after the delay counted in Update.
	/// </summary>
	public void PlayRefWhistleAfterDelay(float fDelay, Vector3 v3Loc)
	{
		PlayDelayedSoundEffect(refWhistle, v3Loc, fDelay);
	}
	
	/// <summary>
	/// The announcer methods ending in AfterDelay queue through PlayDelayedSoundEffect; the others
	/// play at once at the origin. All of them do nothing while bUseVoiceOvers is false.
	/// </summary>
	public void PlayAnnouncerAndThatsTheGameAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(ThatsTheGame, Vector3.zero, fDelay);
		}
	}
	
	/// <summary>
	/// Plays at once at Vector3.zero.
	/// </summary>
	public void PlayAnnouncerHeScrambles()
	{
		if(bUseVoiceOvers)
		{
			HeScrambles.Play(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Plays at v3Loc after the delay, not at the origin.
	/// </summary>
	public void PlayAnnouncerFirstDownAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(FirstDown, v3Loc, fDelay);
		}
	}
	
	public void PlayAnnouncerThirdDown()
	{
		if(bUseVoiceOvers)
		{
			ThirdDown.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerFourthDown()
	{
		if(bUseVoiceOvers)
		{
			FourthDown.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerFumble()
	{
		if(bUseVoiceOvers)
		{
			Fumble1.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerTouchdownAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(Touchdown, v3Loc, fDelay);
		}
	}
	
	public void PlayHeDidntMakeItAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(HeDidntMakeIt, v3Loc, fDelay);
		}
	}
	
	public void PlayAnnouncerIncompleteAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(Incomplete, v3Loc, fDelay);
		}
	}
	
	public void PlayAnnouncerInterception()
	{
		if(bUseVoiceOvers)
		{
			Interception1.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerSackedAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(Sacked, v3Loc, fDelay);
		}
	}
	
	public void PlayAnnouncerSafetyAfterDelay(float fDelay, Vector3 v3Loc)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(Safety1, v3Loc, fDelay);
		}
	}
	
	/// <summary>
	/// This and the delayed announcer methods below without a position argument queue their line at
	/// Vector3.zero.
	/// </summary>
	public void PlayAnnouncerItsGoodAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(ItsGood1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerHeMissedItAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(HeMissedIt1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerGreatPuntAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(GreatPunt1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerPoorPuntAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(PoorPunt1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerHeDroppedItAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(HeDroppedIt1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerHeresTheKickoffAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(HeresTheKickOff1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerHugeGainAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(HugeGain1, Vector3.zero, fDelay);
		}
	}
	
	public void PlayAnnouncerItsAnOnsideKick()
	{
		if(bUseVoiceOvers)
		{
			ItsAnOnsideKick1.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerTheyreGoingForTwo()
	{
		if(bUseVoiceOvers)
		{
			TheyreGoingForTwo2.Play(Vector3.zero);
		}
	}
	
	public void PlayAnnouncerTouchbackAfterDelay(float fDelay)
	{
		if(bUseVoiceOvers)
		{
			PlayDelayedSoundEffect(Touchback2, Vector3.zero, fDelay);
		}
	}
	
}
