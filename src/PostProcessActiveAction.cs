/// <summary>
/// Switches post-processing for the period while the game state is not StartOfUserTurn, then puts
/// it back, doing nothing when QualityManager.UsePostProcess is off. Start saves and replaces the
/// enabled flags of the camera's PostProcessManager and of its default configuration's
/// depth-of-field and vignetting settings, and also writes fixed depth-of-field values. Update
/// returns false while the state differs from StartOfUserTurn; once it matches, it restores the
/// saved flags, rewrites the same fixed values and returns true. Each flag is only saved when Start
/// finds its component.
/// </summary>
public class PostProcessActiveAction : HdEventAction
{
	private EGameState m_OriginalGameState;
	private bool m_OriginalActive;
	private bool m_OriginalDepthOfField;
	private bool m_OriginalVignetting;
	
	public PostProcessActiveAction(PostProcessActiveData data) : base(data)
	{
	
	}
	
	public override void Start()
    {
		if (!QualityManager.UsePostProcess)
			return;
		
		UnityEngine.Debug.Log("PostProcessActiveAction started...");
		
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			m_OriginalGameState = GameplayManager.Instance.GetGameState();

			PostProcessActiveData data = Data as PostProcessActiveData;
			UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Camera>();
			PostProcessManager pp = cam.GetComponent<PostProcessManager>();
			if(pp)
			{
				m_OriginalActive = pp.enabled;
				pp.enabled = data.Active;
				
				DepthOfFieldPostEffectSettings dof = pp.defaultConfiguration.GetComponent<DepthOfFieldPostEffectSettings>();
				if(dof != null)
				{
					dof.blurSpread = 0.2f;
					dof.focusDistance = 10f;
					dof.nearPlane = 0;
					dof.farPlane = 1600;
					m_OriginalDepthOfField = dof.enabled;
					dof.enabled = data.DepthOfField;
				}

				VignettingPostEffectSettings vig = pp.defaultConfiguration.GetComponent<VignettingPostEffectSettings>();
				if(vig!=null)
				{
					m_OriginalVignetting = vig.enabled;
					vig.enabled = data.Vignetting;
				}
			}
		}
    }
	
	public override bool Update(float deltaTime)
    {
		if (!QualityManager.UsePostProcess)
			return true;
		
		if(GameplayManager.Instance != null && GameplayManager.Instance.GetGameState() != EGameState.StartOfUserTurn)
		{
			return false;
		}
		
		if(GameplayManager.Instance != null && GameplayManager.Instance.cameraManager != null)
		{
			UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.GetComponent<UnityEngine.Camera>();
			PostProcessManager pp = cam.GetComponent<PostProcessManager>();
			if(pp)
			{
				pp.enabled = m_OriginalActive;
				DepthOfFieldPostEffectSettings dof = pp.defaultConfiguration.GetComponent<DepthOfFieldPostEffectSettings>();
				if(dof != null)
				{
					dof.blurSpread = 0.2f;
					dof.focusDistance = 10f;
					dof.nearPlane = 0;
					dof.farPlane = 1600;
					dof.enabled = m_OriginalDepthOfField;
				}

				VignettingPostEffectSettings vig = pp.defaultConfiguration.GetComponent<VignettingPostEffectSettings>();
				if(vig!=null)
				{
					vig.enabled = m_OriginalVignetting;
				}
			}
		}

        return true;
    }
}
