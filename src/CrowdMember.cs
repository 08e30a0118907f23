/*
 * Owns one crowd member's render texture and a helper object that paints team colours into it.
 * CreateRenderTexture must run before UpdateCrowdTexture, and UpdateCrowdTexture does nothing
 * until CreateTextureRenderManager has found a helper. The helper stays inactive except while
 * UpdateCrowdTexture composites the texture.
 */
using UnityEngine;

public class CrowdMember : MonoBehaviour
{
	/// <summary>
	/// The render texture size is fixed at 1024 by 256 pixels.
	/// </summary>
	private const int CROWD_MEMBER_TEXTURE_WIDTH = 1024;
	private const int CROWD_MEMBER_TEXTURE_HEIGHT = 256;
	/// <summary>
	/// These are layer indices for SetOverlayColor: layer 0 gets the base tint and layer 1 the
	/// jersey colour.
	/// </summary>
	private const int CROWD_MEMBER_LAYER_1 = 0;
	private const int CROWD_MEMBER_LAYER_2 = 1;
	
	public Material crowdMemberMaterial;
	public TextureGridAnimator animator;

	public GameObject textureRenderManagerPrefab;
	private RenderTexture crowdMemberTexture;
	private GameObject textureRenderManagerInstance;
	private TextureRenderManager textureRenderManager;

	public RenderTexture CrowdMemberTexture
	{
		get { return crowdMemberTexture; }
	}

	/// <summary>
	/// NonSerialized keeps Unity from saving or showing this field; CrowdManager sets it at
	/// runtime.
	/// </summary>
	[System.NonSerialized]
	public bool UseHighResRenderTextures = false;
	
	// Base tint for all crowd members
	private Color32 BaseSpriteColor = new Color32( 255, 255, 255, 255 );
	
	public void CreateRenderTexture()
	{
		// Depth 0 means no depth buffer. The texture is bound as the material's _MainTex, so every
		// renderer using that material shows it.
		crowdMemberTexture = new RenderTexture( CROWD_MEMBER_TEXTURE_WIDTH, CROWD_MEMBER_TEXTURE_HEIGHT, 0, RenderTextureFormat.Default);
		crowdMemberTexture.filterMode = FilterMode.Bilinear;
		crowdMemberTexture.isPowerOfTwo = false;
		crowdMemberTexture.generateMips = false; 
		crowdMemberTexture.useMipMap = false;
		crowdMemberTexture.wrapMode = TextureWrapMode.Clamp;
		crowdMemberTexture.Create();
		
		crowdMemberMaterial.SetTexture("_MainTex", crowdMemberTexture);
	}

	public void CreateTextureRenderManager()
	{
		if( textureRenderManagerPrefab != null)
		{
			textureRenderManagerInstance = (GameObject)Instantiate( textureRenderManagerPrefab );
		}
			
		if( textureRenderManagerInstance != null )
		{
			textureRenderManagerInstance.gameObject.transform.parent = gameObject.transform;
			textureRenderManager = textureRenderManagerInstance.GetComponent<TextureRenderManager>();
			
			// Keeps the helper instance alive across scene loads.
			DontDestroyOnLoad( textureRenderManagerInstance ); 

			SetActiveTextureRenderManager( false );
		}
	}

	public void UpdateCrowdTexture(UniformData uniform)
	{	
		if(uniform == null)
		{
			Debug.LogError("CrowdMember.UpdateCrowdTexture: uniform is null!");
			return;
		}

		if( textureRenderManager == null )
		{
			return;
		}
		// Check if Render texture has been initialized. 
		if( !crowdMemberTexture.IsCreated() )
		{
			// Render textures can lose their contents, for example on graphics device loss, so the
			// texture is rebuilt with the same settings and rebound before drawing.
			crowdMemberTexture.filterMode = FilterMode.Bilinear;
			crowdMemberTexture.isPowerOfTwo = false;
			crowdMemberTexture.generateMips = false; 
			crowdMemberTexture.useMipMap = false;
			crowdMemberTexture.wrapMode = TextureWrapMode.Clamp;
			crowdMemberTexture.Create();
			
			crowdMemberMaterial.SetTexture("_MainTex", crowdMemberTexture);
		}

		// turn on the texture render manager to process the crowd member texture
		SetActiveTextureRenderManager( true );
		// The helper is activated before Init and drawing, and it is switched off again once the
		// combined texture is written.
		textureRenderManager.Init();

		textureRenderManager.SetOverlayColor(CROWD_MEMBER_LAYER_1, BaseSpriteColor );
		textureRenderManager.SetOverlayColor(CROWD_MEMBER_LAYER_2, uniform.JerseyGeneralColor32 );

		// create texture.
		textureRenderManager.GetCombinedTexture(crowdMemberTexture);

		SetActiveTextureRenderManager( false );
	}

	public void SetActiveTextureRenderManager( bool active )
	{
		if( textureRenderManager != null )
		{
			textureRenderManager.gameObject.SetActive( active );
		}
	}
}
