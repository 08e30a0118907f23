/*
 * Builds and repaints the on-field players. Init loads the body-type model prefabs and makes a
 * render texture and material clone for each offensive and defensive roster slot, or one shared
 * pair per side. It also makes one helmet texture per side, then spawns every player with all its
 * body models and a helmet and hides them. Each turn, UpdateTeamsOnStartOfTurn binds roster data
 * to the spawned players, then draws each uniform into those textures. The drawing goes through
 * TextureRenderManager instances that are switched on only while drawing. Because the materials
 * sample these textures, repainting them restyles players without touching the models, and
 * coroutine yields spread the work over frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerOutfitManager : MonoBehaviour
{
    /// <summary>
    /// Edge lengths in pixels of the square render textures; Init halves them when
    /// UseHighResRenderTextures is false, so 512 becomes 256 and 128 becomes 64.
    /// </summary>
    public const int TEXTURE_SIZE_PLAYER = 512;
    public const int TEXTURE_SIZE_HELMET = 128;
    public const int TEXTURE_SIZE_CAP = 128;

    /// <summary>
    /// Overlay layer indices given to the player TextureRenderManager in UpdatePlayerTexture; each
    /// layer receives one skin or uniform colour.
    /// </summary>
    const int LAYER_Skin = 0;
    const int LAYER_JerseyGeneral = 1;
    const int LAYER_JerseySleeves = 2;
    const int LAYER_JerseySleeveStripe1 = 3;
    const int LAYER_JerseySleeveStripe2 = 4;
    const int LAYER_JerseyShoulder = 5;
    const int LAYER_UnderSleeve = 6;
    const int LAYER_PantsGeneral = 7;
    const int LAYER_PantsStripe1 = 8;
    const int LAYER_PantsStripe2 = 9;
	const int LAYER_SockUpper = 10;
	const int LAYER_SockLower = 11;
    const int LAYER_CollarStripe1 = 12;
    const int LAYER_CollarStripe2 = 13;
	const int LAYER_HelmetGuard = 14;
	const int LAYER_NumberBlobBack = 15;
	const int LAYER_NumberBlobFront = 16;
    
    /// <summary>
    /// Overlay layer indices given to the helmet TextureRenderManager in UpdateHelmetTexture.
    /// </summary>
    const int HELMET_General = 0;
    const int HELMET_Padding = 1;
    const int HELMET_Plastics = 2;
    const int HELMET_Guard = 3;
    const int HELMET_Line1 = 4;
    const int HELMET_Line2 = 5;
    const int HELMET_Logo = 6;

    /// <summary>
    /// Optional prefabs; if one is unassigned its instance stays null, and the matching texture
    /// updates return without drawing anything.
    /// </summary>
    public GameObject PlayerRenderManagerPrefab;
    public GameObject HelmetRenderManagerPrefab;
    private GameObject PlayerRenderManagerInstance;
    private GameObject HelmetRenderManagerInstance;
    
    /// <summary>
    /// Five slots indexed by (int)EBodyType; only the Average slot is filled unless
    /// UseMultipleBodytypes is true when Init runs.
    /// </summary>
    private GameObject[] playerModelPrefabs;

    /// <summary>
    /// Init reads these once to size textures and decide sharing; UpdateAttackingTeam and
    /// UpdateDefendingTeam read the two separate-texture flags again on every turn.
    /// </summary>
    public static bool UseMultipleBodytypes = true;
    public static bool UseSeparateDefenseTextures = true;
    public static bool UseSeparateOffenseTextures = true;
    public static bool UseHighResRenderTextures = true;

    /// <summary>
    /// Template materials; Init clones them to bind the render textures, and the GetFirst accessors
    /// return them until the clones exist.
    /// </summary>
    public Material AttackingPlayerMaterial;
    public Material DefendingPlayerMaterial;
    public Material AttackingHelmetMaterial;
    public Material DefendingHelmetMaterial;

    [System.NonSerialized]
    public Material AttackingHelmetMaterialInstance;
    [System.NonSerialized]
    public Material DefendingHelmetMaterialInstance;

    /// <summary>
    /// One slot per roster position from first to last, so a position p maps to index p minus the
    /// first position; in shared mode every slot holds the same object.
    /// </summary>
    Material[] attackerMaterialInstances = new Material[RosterData.OffenseLastPosition - RosterData.OffenseFirstPosition + 1];
    Material[] defenderMaterialInstances = new Material[RosterData.DefenseLastPosition - RosterData.DefenseFirstPosition + 1];

    RenderTexture[] attackerTextures = new RenderTexture[RosterData.OffenseLastPosition - RosterData.OffenseFirstPosition + 1];
    RenderTexture[] defenderTextures = new RenderTexture[RosterData.DefenseLastPosition - RosterData.DefenseFirstPosition + 1];
    
    /// <summary>
    /// One helmet texture per side, bound to every helmet on that side through the side's helmet
    /// material clone.
    /// </summary>
    RenderTexture attackerHelmetTexture;
    RenderTexture defenderHelmetTexture;

    public GameObject HelmetPrefab;
    public GameObject AttackingPlayerPrefab;
    public GameObject DefendingPlayerPrefab;

    /// <summary>
    /// Filled by Init in roster-position order, so a player's list index equals its iFieldingIndex
    /// and its texture slot index.
    /// </summary>
    [System.NonSerialized]
    public List<FootballPlayer> OffensivePlayers;
    [System.NonSerialized]
    public List<FootballPlayer> DefensivePlayers;

    public Texture AttackerHelmetTexture { get { return attackerHelmetTexture; } }
    public Texture DefenderHelmetTexture { get { return defenderHelmetTexture; } }

    /// <summary>
    /// Set only after the final yield of Init, so it reads true only once all players and render
    /// managers exist.
    /// </summary>
    public bool Initialized { get { return initialized; } }
    bool initialized = false;

	/// <summary>
	/// Indexed by (int)player.SkinTone in UpdatePlayerTexture, so skin tone values must stay within
	/// 0 to 2 in this Dark, Medium, Light order.
	/// </summary>
	[System.NonSerialized]
    public Color32[] SkinToneColors = new Color32[]
    {
        // Dark
        new Color32(106, 77, 50, 255),

        // Medium
        new Color32(154, 109, 74, 255),

        // Light
        new Color32(211, 162, 125, 255),
    };

    // Use this for initialization
    private IEnumerator Start()
    {
        // Registers with AppManager first, then Start waits until the init coroutine has finished.
        AppManager.Instance.OutfitManager = this;

        yield return StartCoroutine(AppManager.Instance.InitOutfitManager());
    }

    void OnDestroy()
    {
        // Clears the registration so AppManager keeps no reference to this destroyed manager.
        AppManager.Instance.OutfitManager = null;
    }

    public IEnumerator Init()
    {
        // A call after a completed Init returns at once; the flag is set only at the very end.
        if (initialized)
            yield break;

        // Length 5 covers the five body types; prefabs load from Resources paths such as
        // Players/Player_Average.
        playerModelPrefabs = new GameObject[5];
        playerModelPrefabs[(int)EBodyType.Average] = (GameObject)Resources.Load("Players/Player_" + EBodyType.Average.ToString());

        if (UseMultipleBodytypes)
        {
            playerModelPrefabs[(int)EBodyType.Skinny] = (GameObject)Resources.Load("Players/Player_" + EBodyType.Skinny.ToString());
            playerModelPrefabs[(int)EBodyType.Thin] = (GameObject)Resources.Load("Players/Player_" + EBodyType.Thin.ToString());
            playerModelPrefabs[(int)EBodyType.Heavy] = (GameObject)Resources.Load("Players/Player_" + EBodyType.Heavy.ToString());
            playerModelPrefabs[(int)EBodyType.Fat] = (GameObject)Resources.Load("Players/Player_" + EBodyType.Fat.ToString());
        }

        // With UseHighResRenderTextures false, players get 256x256 textures and both helmets
        // 64x64.
        int textureSizePlayer = UseHighResRenderTextures ? TEXTURE_SIZE_PLAYER : TEXTURE_SIZE_PLAYER / 2;
        int textureSizeHelmet = UseHighResRenderTextures ? TEXTURE_SIZE_HELMET : TEXTURE_SIZE_HELMET / 2;
        int textureSizeCatcherHelmet = UseHighResRenderTextures ? TEXTURE_SIZE_CAP : TEXTURE_SIZE_CAP / 2;

        // Separate mode gives each offensive slot its own texture and material clone, so each
        // player can show their own skin tone and jersey number.
        if (UseSeparateOffenseTextures)
        {
            for (int i = (int)RosterData.OffenseFirstPosition; i <= (int)RosterData.OffenseLastPosition; i++)
            {
                int currentIndex = i - (int)RosterData.OffenseFirstPosition;
                attackerTextures[currentIndex] = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
                attackerTextures[currentIndex].Create();

                attackerMaterialInstances[currentIndex] = (Material)Instantiate(AttackingPlayerMaterial);
                attackerMaterialInstances[currentIndex].SetTexture("_MainTex", attackerTextures[currentIndex]);
            }
        }
        else
        {
            // Shared mode puts one texture and one material in every slot, so drawing into slot 0
            // restyles the whole side.
            var offenseTex = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
            offenseTex.Create();

            var offenseMat = (Material)Instantiate(AttackingPlayerMaterial);
            offenseMat.SetTexture("_MainTex", offenseTex);

            for (int i = (int)RosterData.OffenseFirstPosition; i <= (int)RosterData.OffenseLastPosition; i++)
            {
                int currentIndex = i - (int)RosterData.OffenseFirstPosition;
                attackerTextures[currentIndex] = offenseTex;
                attackerMaterialInstances[currentIndex] = offenseMat;
            }
        }

        // The same choice for the defense, cloned from the defending template material.
        if (UseSeparateDefenseTextures)
        {
            for (int i = (int)RosterData.DefenseFirstPosition; i <= (int)RosterData.DefenseLastPosition; i++)
            {
                int currentIndex = i - (int)RosterData.DefenseFirstPosition;
                defenderTextures[currentIndex] = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
                defenderTextures[currentIndex].Create();

                defenderMaterialInstances[currentIndex] = (Material)Instantiate(DefendingPlayerMaterial);
                defenderMaterialInstances[currentIndex].SetTexture("_MainTex", defenderTextures[currentIndex]);
            }
        }
        else
        {
            var offenseTex = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
            offenseTex.Create();

            var offenseMat = (Material)Instantiate(DefendingPlayerMaterial);
            offenseMat.SetTexture("_MainTex", offenseTex);

            for (int i = (int)RosterData.DefenseFirstPosition; i <= (int)RosterData.DefenseLastPosition; i++)
            {
                int currentIndex = i - (int)RosterData.DefenseFirstPosition;
                defenderTextures[currentIndex] = offenseTex;
                defenderMaterialInstances[currentIndex] = offenseMat;
            }
        }

        // Helmets always get one texture per side; the defender helmet is sized from
        // TEXTURE_SIZE_CAP, which here equals the helmet size.
        attackerHelmetTexture = new RenderTexture(textureSizeHelmet, textureSizeHelmet, 0, RenderTextureFormat.ARGB32);
        attackerHelmetTexture.Create();

        AttackingHelmetMaterialInstance = (Material)Instantiate(AttackingHelmetMaterial);
        AttackingHelmetMaterialInstance.SetTexture("_MainTex", attackerHelmetTexture);

        defenderHelmetTexture = new RenderTexture(textureSizeCatcherHelmet, textureSizeCatcherHelmet, 0, RenderTextureFormat.ARGB32);
        defenderHelmetTexture.Create();

        DefendingHelmetMaterialInstance = (Material)Instantiate(DefendingHelmetMaterial);
        DefendingHelmetMaterialInstance.SetTexture("_MainTex", defenderHelmetTexture);

        // Waits a frame so texture creation and the spawning of players land in different frames.
        yield return null;

        // Defense spawns before offense; each player gets its own slot's material and a fresh
        // helmet using the side's helmet material.
        DefensivePlayers = new List<FootballPlayer>();
        for (int i = (int)RosterData.DefenseFirstPosition; i <= (int)RosterData.DefenseLastPosition; i++)
        {
            int currentIndex = i - (int)RosterData.DefenseFirstPosition;
            DefensivePlayers.Add(InstantiatePlayer(DefendingPlayerPrefab, "Defense_" + currentIndex, defenderMaterialInstances[currentIndex], GetHelmet(DefendingHelmetMaterialInstance), UseMultipleBodytypes));
        }

        // Fielding index equals list position, starting at 0 for the first defensive slot.
        for (int i = 0; i < DefensivePlayers.Count; i++) 
        {
            DefensivePlayers[i].iFieldingIndex = i;
        }

        OffensivePlayers = new List<FootballPlayer>();
        for (int i = (int)RosterData.OffenseFirstPosition; i <= (int)RosterData.OffenseLastPosition; i++)
        {
            int currentIndex = i - (int)RosterData.OffenseFirstPosition;
            OffensivePlayers.Add(InstantiatePlayer(AttackingPlayerPrefab, "Offense_" + currentIndex, attackerMaterialInstances[currentIndex], GetHelmet(AttackingHelmetMaterialInstance), UseMultipleBodytypes));
        }

        for (int i = 0; i < OffensivePlayers.Count; i++)
        {
            OffensivePlayers[i].iFieldingIndex = i;
        }

        // Spawned players start hidden; callers show them with SetPlayersActive or
        // SetAttackersActive.
        SetPlayersActive(false);

        yield return null;

        // Render managers are created and then deactivated at once; the texture update methods
        // enable them only while drawing.
        if (PlayerRenderManagerPrefab != null)
        {
            PlayerRenderManagerInstance = (GameObject)Instantiate(PlayerRenderManagerPrefab);
        }
        if (HelmetRenderManagerPrefab != null)
        {
            HelmetRenderManagerInstance = (GameObject)Instantiate(HelmetRenderManagerPrefab);
        }
        if (PlayerRenderManagerInstance != null)
        {
            PlayerRenderManagerInstance.SetActive(false);
        }
        if (HelmetRenderManagerInstance != null)
        {
            HelmetRenderManagerInstance.SetActive(false);
        }

        yield return null;

        initialized = true;
    }

    public IEnumerator UpdateTeamsOnStartOfTurn(GameData activeGame)
    {
        // Passed to the defending pass, where a match between user and opponent uniforms switches
        // defenders to the alternate shoulder and helmet colours.
        bool areUniformsMatching = activeGame.UserTeam().Uniform.IsUniformMatching(activeGame.OpponentTeam().Uniform);

        // Runs first so the texture passes read player Data bound from the current offense and
        // defense rosters. The passes then draw the user team's uniform on the offensive players
        // and the opponent's on the defensive ones.
        UpdatePlayerDataForTeams(activeGame);
        yield return null;

        yield return StartCoroutine(UpdateAttackingTeam(activeGame.UserTeam()));
        yield return null;

        yield return StartCoroutine(UpdateDefendingTeam(activeGame.OpponentTeam(), areUniformsMatching));
    }

    public IEnumerator UpdateTeamsOnStartOfPlay(GameData activeGame)
    {
        yield return null;
    }

    /// <summary>
    /// Creates the player root and attaches one model per body type: Average, then Skinny, Thin,
    /// Heavy and Fat when multipleBodyTypes is set. It then selects Average and attaches the
    /// helmet. multipleBodyTypes must be false if only the Average prefab was loaded, or a null
    /// prefab slot would be instantiated.
    /// </summary>
    FootballPlayer InstantiatePlayer(GameObject playerPrefab, string name, Material outfitMaterial, GameObject helmetObject, bool multipleBodyTypes)
    {
        GameObject go = (GameObject)Instantiate(playerPrefab);
        go.name = name;
        FootballPlayer returnValue = go.GetComponent<FootballPlayer>();

        returnValue.AddBodyType(InstantiatePlayerModel(EBodyType.Average, outfitMaterial));

        if (multipleBodyTypes)
        {
            returnValue.AddBodyType(InstantiatePlayerModel(EBodyType.Skinny, outfitMaterial));
            returnValue.AddBodyType(InstantiatePlayerModel(EBodyType.Thin, outfitMaterial));
            returnValue.AddBodyType(InstantiatePlayerModel(EBodyType.Heavy, outfitMaterial));
            returnValue.AddBodyType(InstantiatePlayerModel(EBodyType.Fat, outfitMaterial));
        }

        returnValue.SetBodyType(EBodyType.Average);
        returnValue.SetHelmet(helmetObject);

        return returnValue;
    }

    /// <summary>
    /// Looks up the prefab by body-type index, so Init must have filled playerModelPrefabs first.
    /// </summary>
    PlayerModelInfo InstantiatePlayerModel(EBodyType bodyType, Material material)
    {
        return InstantiatePlayerModel(playerModelPrefabs[(int)bodyType], material);
    }

    /// <summary>
    /// Expects a PlayerModelInfo on the prefab root; a null material keeps the prefab's own
    /// materials on the uniform meshes.
    /// </summary>
    PlayerModelInfo InstantiatePlayerModel(GameObject modelPrefab, Material material)
    {
        GameObject go = (GameObject)Instantiate(modelPrefab);
        PlayerModelInfo returnValue = go.GetComponent<PlayerModelInfo>();

        if (material != null)
        {
            foreach (SkinnedMeshRenderer mesh in returnValue.MeshesForUniform)
            {
                mesh.material = material;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Before Init slot 0 is null, so the template is returned. After Init it is the first
    /// offensive slot's clone, which in shared mode is the material used by all attackers.
    /// </summary>
    public Material GetFirstAttackerMaterial()
    {
        if (attackerMaterialInstances[0] != null)
        {
            return attackerMaterialInstances[0];
        }
        else
        {
            return AttackingPlayerMaterial;
        }
    }

    public Material GetFirstDefenderMaterial()
    {
        if (defenderMaterialInstances[0] != null)
        {
            return defenderMaterialInstances[0];
        }
        else
        {
            return DefendingPlayerMaterial;
        }
    }

    /// <summary>
    /// The same fallback for helmets: the clone once Init has run, otherwise the template.
    /// </summary>
    public Material GetFirstAttackerHelmetMaterial()
    {
        if (AttackingHelmetMaterialInstance != null)
        {
            return AttackingHelmetMaterialInstance;
        }
        else
        {
            return AttackingHelmetMaterial;
        }
    }

    public Material GetFirstDefenderHelmetMaterial()
    {
        if (DefendingHelmetMaterialInstance != null)
        {
            return DefendingHelmetMaterialInstance;
        }
        else
        {
            return DefendingHelmetMaterial;
        }
    }

    /// <summary>
    /// Needs the lists built by Init; null entries are skipped. Defense is toggled first, then the
    /// offense through SetAttackersActive.
    /// </summary>
    public void SetPlayersActive(bool active)
    {
        for (int i = 0; i < DefensivePlayers.Count; i++)
        {
            if (DefensivePlayers[i] != null)
            {
                DefensivePlayers[i].gameObject.SetActive(active);
            }
        }

        SetAttackersActive(active);
    }

    public void SetAttackersActive(bool active)
    {
        for (int i = 0; i < OffensivePlayers.Count; i++)
        {
            if (OffensivePlayers[i] != null)
            {
                OffensivePlayers[i].gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Each call spawns a new helmet; the first MeshRenderer in its hierarchy gets the material and
    /// stops receiving shadows.
    /// </summary>
    public GameObject GetHelmet(Material material)
    {
        GameObject returnValue = (GameObject)Instantiate(HelmetPrefab);

        MeshRenderer renderer = returnValue.GetComponentInChildren<MeshRenderer>();
        renderer.receiveShadows = false;
        renderer.material = material;

        return returnValue;
    }

    /// <summary>
    /// Draws one uniform into texture in four steps: it enables the render manager and sets a
    /// colour on each player layer, then the jersey number and number colours. It then has the
    /// manager write the combined image into texture and disables the manager again. With a null
    /// player it uses the medium skin tone and the number 88, as the preview textures need.
    /// </summary>
    public void UpdatePlayerTexture(UniformData uniform, PlayerData player, RenderTexture texture, string skinTextureName, string miscTextureName, bool bUseAlternateColor = false)
    {
        const string DEFAULT_NUMBER = "88";

        if (uniform == null)
        {
            Debug.LogError("PlayerOutfitManager.UpdatePlayerTexture: uniform is null!");
            return;
        }

        // Without a render manager nothing is drawn and texture keeps its earlier contents.
        if (PlayerRenderManagerInstance == null)
        {
            return;
        }
        // A render texture can lose its surface, so it is recreated if needed before drawing.
        if (!texture.IsCreated())
        {
            texture.Create();
        }

        PlayerRenderManagerInstance.SetActive(true);
        TextureRenderManager renderMan = PlayerRenderManagerInstance.GetComponent<TextureRenderManager>();
        renderMan.Init();

        Color32 skinColor = SkinToneColors[1]; // Medium skin tone, used as the default to use when player is not specified (for preview textures in the stats panel).
        string jerseyNumber = DEFAULT_NUMBER;
        if (player != null)
        {
            skinColor = SkinToneColors[(int)player.SkinTone];
            jerseyNumber = player.JerseyNumber.ToString();
        }

        renderMan.SetOverlayColor(LAYER_Skin, skinColor);
        renderMan.SetOverlayColor(LAYER_JerseyGeneral, uniform.JerseyGeneralColor32);
        renderMan.SetOverlayColor(LAYER_JerseySleeves, uniform.JerseySleeveColor32);
        renderMan.SetOverlayColor(LAYER_JerseySleeveStripe1, uniform.SleeveStripe1Color32);
        renderMan.SetOverlayColor(LAYER_JerseySleeveStripe2, uniform.SleeveStripe2Color32);

        // The alternate flag changes only the shoulder layer; every other layer uses the standard
        // uniform colour.
        if (bUseAlternateColor)
            renderMan.SetOverlayColor(LAYER_JerseyShoulder, uniform.AlternateShoulderColor32);
        else
            renderMan.SetOverlayColor(LAYER_JerseyShoulder, uniform.ShoulderColor32);

        renderMan.SetOverlayColor(LAYER_UnderSleeve, uniform.UnderSleeveColor32);
        renderMan.SetOverlayColor(LAYER_PantsGeneral, uniform.PantsGeneralColor32);
        renderMan.SetOverlayColor(LAYER_PantsStripe1, uniform.PantsStripe1Color32);
        renderMan.SetOverlayColor(LAYER_PantsStripe2, uniform.PantsStripe2Color32);
        renderMan.SetOverlayColor(LAYER_SockUpper, uniform.SockUpperColor32);
        renderMan.SetOverlayColor(LAYER_SockLower, uniform.SockLowerColor32);
        renderMan.SetOverlayColor(LAYER_CollarStripe1, uniform.Collar1Color32);
        renderMan.SetOverlayColor(LAYER_CollarStripe2, uniform.Collar2Color32);
        renderMan.SetOverlayColor(LAYER_HelmetGuard, uniform.HelmetGuardColor32);

        renderMan.SetPlayerNumber(jerseyNumber);
        renderMan.SetNumberColor(uniform.NumberColor32, uniform.NumberOutlineColor32);

        renderMan.GetCombinedTexture(texture);
        PlayerRenderManagerInstance.SetActive(false);
    }

    /// <summary>
    /// Uses the same enable, paint, combine and disable sequence as UpdatePlayerTexture, with the
    /// team name's first letter as the helmet letter. strTeamName must be non-empty, because
    /// Substring(0,1) throws on an empty string.
    /// </summary>
    public void UpdateHelmetTexture(UniformData uniform, string strTeamName, RenderTexture helmetTexture, bool useAlternateColor = false)
    {
        if (uniform == null)
        {
            Debug.LogError("PlayerOutfitManager.UpdateHelmetTexture: uniform is null!");
            return;
        }

        if (HelmetRenderManagerInstance == null)
        {
            return;
        }
        if (!helmetTexture.IsCreated())
        {
            helmetTexture.Create();
        }

        HelmetRenderManagerInstance.SetActive(true);
        TextureRenderManager renderMan = HelmetRenderManagerInstance.GetComponent<TextureRenderManager>();
        renderMan.Init();

        // The alternate scheme paints the shell and both stripe layers in the single alternate
        // colour; padding, plastics and guard below stay the same in both schemes.
        if (useAlternateColor)
        {
            renderMan.SetOverlayColor(HELMET_General, uniform.AlternateHelmetGeneralColor32);
            renderMan.SetOverlayColor(HELMET_Line1, uniform.AlternateHelmetGeneralColor32);
            renderMan.SetOverlayColor(HELMET_Line2, uniform.AlternateHelmetGeneralColor32);
        }
        else
        {
            renderMan.SetOverlayColor(HELMET_General, uniform.HelmetGeneralColor32);
            renderMan.SetOverlayColor(HELMET_Line1, uniform.HelmetLine2Color32);
            renderMan.SetOverlayColor(HELMET_Line2, uniform.HelmetLine1Color32);
        }

        renderMan.SetOverlayColor(HELMET_Padding, uniform.HelmetPaddingColor32);
        renderMan.SetOverlayColor(HELMET_Plastics, uniform.HelmetPlasticColor32);
        renderMan.SetOverlayColor(HELMET_Guard, uniform.HelmetGuardColor32);
        
        // For a team name starting with r, the helmet letter is R.
        renderMan.SetPlayerLetter(strTeamName.Substring(0,1).ToUpper());
        renderMan.SetLetterColor(uniform.HelmetLogoColor32, uniform.HelmetLogoOutlineColor32);

        renderMan.GetCombinedTexture(helmetTexture);
        HelmetRenderManagerInstance.SetActive(false);
    }

    /// <summary>
    /// Loads a texture by Resources path; if it is found, the layer gets it tinted with color,
    /// otherwise the layer colour is set to all-zero channels, alpha included.
    /// </summary>
    void SetLayerTextureAndColor(TextureRenderManager renderMan, int layer, string textureName, Color32 color)
    {
        Texture texture = (Texture)Resources.Load(textureName, typeof(Texture2D));
        if (texture != null)
        {
            renderMan.SetOverlayTexture(layer, texture);
            renderMan.SetOverlayColor(layer, color);
        }
        else
        {
            renderMan.SetOverlayColor(layer, new Color32(0, 0, 0, 0));
        }
    }

    /// <summary>
    /// Exits at once without a player render manager, which also leaves the helmet texture
    /// unchanged. In separate mode it redraws each slot whose player has Data, yielding one frame
    /// per slot, and slots without Data keep their previous image. In shared mode it draws slot 0
    /// once with the preview defaults, since that texture covers the whole side.
    /// </summary>
    public IEnumerator UpdateAttackingTeam(TeamData team)
    {
        if (PlayerRenderManagerInstance == null)
        {
            yield break;
        }

        if (UseSeparateOffenseTextures)
        {
            for (ERosterPositionType position = RosterData.OffenseFirstPosition; position <= RosterData.OffenseLastPosition; position++)
            {
                int currentIndex = position - RosterData.OffenseFirstPosition;
                // A lost texture is recreated even when the slot is then skipped for lack of
                // player Data.
                if (!attackerTextures[currentIndex].IsCreated())
                {
                    attackerTextures[currentIndex].Create();
                }
                PlayerData player = OffensivePlayers[currentIndex].Data;
                if (player != null)
                {
                    UpdatePlayerTexture(team.Uniform, player, attackerTextures[currentIndex], "Pitcher_Skin", "Pitcher_Misc");
                }

                yield return null;
            }
        }
        else
        {
            UpdatePlayerTexture(team.Uniform, null, attackerTextures[0], "Pitcher_Skin", "Pitcher_Misc");
            yield return null;
        }

        // The helmet is redrawn last, after all body textures.
        UpdateHelmetTexture(team.Uniform, team.Name, attackerHelmetTexture);
        yield return null;
    }

    /// <summary>
    /// Mirrors UpdateAttackingTeam for the defense, passing useAlternateColor to both the body
    /// textures and the helmet texture.
    /// </summary>
    public IEnumerator UpdateDefendingTeam(TeamData team, bool useAlternateColor)
    {
        if (PlayerRenderManagerInstance == null)
        {
            yield break;
        }

        if (UseSeparateDefenseTextures)
        {
            for (ERosterPositionType position = RosterData.DefenseFirstPosition; position <= RosterData.DefenseLastPosition; position++)
            {
                int currentIndex = position - RosterData.DefenseFirstPosition;
                if (!defenderTextures[currentIndex].IsCreated())
                {
                    defenderTextures[currentIndex].Create();
                }
                PlayerData player = DefensivePlayers[currentIndex].Data;
                if (player != null)
                {
                    UpdatePlayerTexture(team.Uniform, player, defenderTextures[currentIndex], "Pitcher_Skin", "Pitcher_Misc", useAlternateColor);
                }

                yield return null;
            }
        }
        else
        {
            UpdatePlayerTexture(team.Uniform, null, defenderTextures[0], "Pitcher_Skin", "Pitcher_Misc", useAlternateColor);
            yield return null;
        }
        UpdateHelmetTexture(team.Uniform, team.Name, defenderHelmetTexture, useAlternateColor);
        yield return null;
    }

    /// <summary>
    /// Binds roster data to the spawned players by position. Each position's ID is looked up in
    /// AppManager's player list and, when found, is passed to the player at the matching slot
    /// index; a position with no match leaves that player un-reinitialised. Init must have built
    /// both lists first.
    /// </summary>
    public void UpdatePlayerDataForTeams(GameData activeGame)
    {
        TeamData activeTeam = activeGame.OffenseTeam();
        for (ERosterPositionType position = RosterData.OffenseFirstPosition; position <= RosterData.OffenseLastPosition; position++)
        {
            int currentIndex = position - RosterData.OffenseFirstPosition;
            PlayerData activePlayer = AppManager.Instance.PlayerDataList.getByID(activeTeam.RosterData.GetID(position));
            if (activePlayer != null)
            {
                OffensivePlayers[currentIndex].Init(activePlayer);
            }
        }

        activeTeam = activeGame.DefenseTeam();
        for (ERosterPositionType position = RosterData.DefenseFirstPosition; position <= RosterData.DefenseLastPosition; position++)
        {
            int currentIndex = position - RosterData.DefenseFirstPosition;
            PlayerData activePlayer = AppManager.Instance.PlayerDataList.getByID(activeTeam.RosterData.GetID(position));
            if (activePlayer != null)
            {
                DefensivePlayers[currentIndex].Init(activePlayer);
            }
        }
    }
}
