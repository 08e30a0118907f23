/*
 * Fills a player card from a player ID: slot, name, up to three rating rows, star rating and
 * ribbon, free-agent prices, placement text, prime icon and photo. Set reads the player and roster
 * from AppManager and then starts UpdateImage. UpdateImage loads the photo asynchronously through
 * ImageLoader and hands it to ImageLoadCallback. During the tutorial the photo comes instead from
 * preset textures on HUDController's TutorialPhotoManager, which the card shows but never
 * destroys. Textures the card loads itself are owned by it and destroyed when replaced or when the
 * card is destroyed.
 */
using Zenmetor.Localization;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
	public UILabel SlotLabel;

	public UILabel NameLabel;

	public UILabel Info1Title;

	public UILabel Info1Value;

	public UILabel Info2Title;

	public UILabel Info2Value;

	public UILabel Info3Title;

	public UILabel Info3Value;

	public UILabel Info4Title;

	public UILabel Info4Value;

	public GameObject StarRatingPrefab;

	public Transform StarRatings;

	public StarRating StarRatingItem;

	public GameObject PlayerPlacedRoot;

	public UILabel PlayerPlacedLabel;

	public UILabel PitchTypesLabel;

	public GameObject SpecialIconRoot;

	public UISprite SpecialIconSprite;

	public UITexture PlayerPhoto;

	/// <summary>
	/// Texture currently shown; owned by this card unless tutorialPlayerItem is set.
	/// </summary>
	private Texture2D loadedTexture;

	/// <summary>
	/// Image name of loadedTexture; UpdateImage compares it with the player's current image name to
	/// avoid reloading the same photo.
	/// </summary>
	private string loadedImageName = string.Empty;

	public UILabel HardCurrencyPrice;

	public UILabel SoftCurrencyPrice;

	public GameObject HardCurrencyButton;

	public GameObject SoftCurrencyButton;

	public GameObject ribbonBronze;

	public GameObject ribbonSilver;

	public GameObject ribbonGold;

	/// <summary>
	/// When true, the rating rows show only the Return rating, as they do for a kick returner.
	/// </summary>
	public bool bForceReturnManStatsForSwap;

	private PlayerData playerData;

	private string _playerID;

	private GameObject starRatingInstance;

	/// <summary>
	/// Set while ImageLoader runs, so a newer UpdateImage call can stop the pending load first.
	/// </summary>
	private bool updateImageCoroutineRunning;

	private bool tutorialPlayerItem;

	/// <summary>
	/// Can be called again to reuse the card for another player. A tutorial photo is used only when
	/// the user has not tried the tutorial and a position is given; with EPlayerPosition.None the
	/// normal load path is taken.
	/// </summary>
	public void Set(string playerID, EPlayerPosition playerPos = EPlayerPosition.None)
	{
		this._playerID = playerID;
		if (!AppManager.Instance.UserData.MiscUserData.HasTriedTutorial && playerPos != EPlayerPosition.None)
		{
			this.tutorialPlayerItem = true;
			this.loadedTexture = this.GetTutorialPlayerImage(playerPos);
			this.loadedImageName = this.GetTutorialPlayerImageName(playerPos);
		}
		else
		{
			this.tutorialPlayerItem = false;
			// Drops the reference without destroying it, and the empty name makes UpdateImage load
			// a fresh photo.
			this.loadedTexture = null;
			this.loadedImageName = string.Empty;
		}
		RosterData rosterData = AppManager.Instance.UserData.RosterData;
		this.playerData = AppManager.Instance.PlayerDataList.getByID(playerID);
		ERosterPositionType position = rosterData.GetPosition(this.playerData.ID);
		if (this.SlotLabel != null)
		{
			// Players in the roster or on the inactive list show their roster position
			// abbreviation; anyone else is labelled as a free agent.
			if (AppManager.Instance.UserData.InactivePlayers.PlayerIds.Contains(playerID) || rosterData.Contains(playerID))
			{
				this.SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation(position);
			}
			else
			{
				this.SlotLabel.localizedText.Id = Strings.GetString("FA");
			}
		}
		if (this.NameLabel != null)
		{
			string @string = Strings.GetString("{0} {1} ({2})");
			this.NameLabel.text = string.Format(@string, this.playerData.Firstname.ToUpper(), this.playerData.Lastname.ToUpper(), PlayerPositions.Abbr(this.playerData.PlayerPosition));
		}
		EPlayerRatingType[] ratingsToShow = this.playerData.GetRatingsToShow(position);
		// Kick returners, or any card with bForceReturnManStatsForSwap set, show only the Return
		// rating in row two. Other positions fill rows one to three in order from
		// GetRatingsToShow. A row is left untouched when fewer ratings exist, so two ratings leave
		// row three as it was.
		if (position != ERosterPositionType.KR && !this.bForceReturnManStatsForSwap)
		{
			if (this.Info1Title != null && this.Info1Value != null && ratingsToShow.Length > 0)
			{
				this.Info1Title.text = PlayerData.GetHeaderForRatingCategory(ratingsToShow[0]).ToUpper();
				this.Info1Value.text = this.playerData.GetValueForRatingCategory(ratingsToShow[0]).ToString();
			}
			if (this.Info2Title != null && this.Info2Value != null && ratingsToShow.Length > 1)
			{
				this.Info2Title.text = PlayerData.GetHeaderForRatingCategory(ratingsToShow[1]).ToUpper();
				this.Info2Value.text = this.playerData.GetValueForRatingCategory(ratingsToShow[1]).ToString();
			}
			if (this.Info3Title != null && this.Info3Value != null && ratingsToShow.Length > 2)
			{
				this.Info3Title.text = PlayerData.GetHeaderForRatingCategory(ratingsToShow[2]).ToUpper();
				this.Info3Value.text = this.playerData.GetValueForRatingCategory(ratingsToShow[2]).ToString();
			}
		}
		else if (this.Info2Title != null && this.Info2Value != null && ratingsToShow.Length > 0)
		{
			this.Info2Title.text = PlayerData.GetHeaderForRatingCategory(EPlayerRatingType.Return).ToUpper();
			this.Info2Value.text = this.playerData.GetValueForRatingCategory(EPlayerRatingType.Return).ToString();
		}
		this.ShowStarRating(this.playerData.OverallRating);
		// A price of 0 hides its purchase button, so a player costing 0 hard currency offers only
		// the soft-currency button, provided that price is nonzero.
		FreeAgentCost freeAgentCost = AppManager.Instance.StoreManager.GetFreeAgentCost(this.playerData);
		if (freeAgentCost != null)
		{
			if (this.HardCurrencyPrice != null)
			{
				this.HardCurrencyPrice.text = freeAgentCost.HardCurrencyPrice.ToString();
				if (this.HardCurrencyButton != null)
				{
					if (freeAgentCost.HardCurrencyPrice == 0)
					{
						this.HardCurrencyButton.SetActive(false);
					}
					else
					{
						this.HardCurrencyButton.SetActive(true);
					}
				}
			}
			if (this.SoftCurrencyPrice != null)
			{
				this.SoftCurrencyPrice.text = freeAgentCost.SoftCurrencyPrice.ToString();
				if (this.SoftCurrencyButton != null)
				{
					if (freeAgentCost.SoftCurrencyPrice == 0)
					{
						this.SoftCurrencyButton.SetActive(false);
					}
					else
					{
						this.SoftCurrencyButton.SetActive(true);
					}
				}
			}
		}
		if (this.PlayerPlacedLabel != null)
		{
			ERosterPositionType position2 = AppManager.Instance.UserData.RosterData.GetPosition(playerID);
			// Inactive means not placed, so the text is cleared and its root hidden.
			if (position2 != ERosterPositionType.Inactive)
			{
				this.PlayerPlacedLabel.text = string.Format(Strings.GetString("He has been placed at {0}"), RosterData.GetRosterPositionAbbreviation(position2));
			}
			else
			{
				this.PlayerPlacedLabel.text = string.Empty;
				if (this.PlayerPlacedRoot != null)
				{
					this.PlayerPlacedRoot.SetActive(false);
				}
			}
		}
		if (this.SpecialIconRoot != null)
		{
			if (this.playerData.PrimePlayer)
			{
				this.SpecialIconRoot.SetActive(true);
				if (this.SpecialIconSprite != null)
				{
					this.SpecialIconSprite.spriteName = "PrimePlayerIcon";
				}
			}
			else
			{
				this.SpecialIconRoot.SetActive(false);
			}
		}
		// Coroutines cannot start on an inactive object; OnEnable starts UpdateImage instead once
		// the card becomes active.
		if (base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.UpdateImage());
		}
	}

	/// <summary>
	/// Returns the preset tutorial texture for QB, RB, or the WR matching the tutorial roster's WR1
	/// or WR2. Any other position, or a missing TutorialPhotoManager, gives null, and
	/// SetTutorialImage then leaves the photo unchanged.
	/// </summary>
	private Texture2D GetTutorialPlayerImage(EPlayerPosition playerPos)
	{
		Texture2D result = null;
		TutorialPhotoManager tpm = HUDController.Instance.tpm;
		if (tpm != null)
		{
			switch (playerPos)
			{
			case EPlayerPosition.QB:
				result = tpm.QBPhoto;
				break;
			case EPlayerPosition.RB:
				result = tpm.RBPhoto;
				break;
			case EPlayerPosition.WR:
			{
				RosterData rosterData = AppManager.Instance.Configuration.TutorialUserData.RosterData;
				if (this._playerID == rosterData.WR1)
				{
					result = tpm.WR1Photo;
				}
				else if (this._playerID == rosterData.WR2)
				{
					result = tpm.WR2Photo;
				}
				break;
			}
			}
		}
		return result;
	}

	/// <summary>
	/// Picks a preset name for the same positions as GetTutorialPlayerImage, or returns an empty
	/// string.
	/// </summary>
	private string GetTutorialPlayerImageName(EPlayerPosition playerPos)
	{
		string result = string.Empty;
		TutorialPhotoManager tpm = HUDController.Instance.tpm;
		if (tpm != null)
		{
			switch (playerPos)
			{
			case EPlayerPosition.QB:
				result = tpm.QBPhotoName;
				break;
			case EPlayerPosition.RB:
				result = tpm.RBPhotoName;
				break;
			case EPlayerPosition.WR:
			{
				RosterData rosterData = AppManager.Instance.Configuration.TutorialUserData.RosterData;
				if (this._playerID == rosterData.WR1)
				{
					result = tpm.WR1PhotoName;
				}
				else if (this._playerID == rosterData.WR2)
				{
					result = tpm.WR1PhotoName;
				}
				break;
			}
			}
		}
		return result;
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.UpdateImage());
	}

	/// <summary>
	/// Tutorial textures belong to TutorialPhotoManager, so only textures this card loaded are
	/// destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if (!this.tutorialPlayerItem && this.loadedTexture != null)
		{
			UnityEngine.Object.Destroy(this.loadedTexture);
		}
	}

	/// <summary>
	/// Reloads only when no image name is stored or it differs from the player's image name.
	/// Re-enabling a card whose photo is already loaded does nothing, while Set always forces a
	/// reload because it clears loadedImageName.
	/// </summary>
	private IEnumerator UpdateImage()
	{
		if (this.tutorialPlayerItem)
		{
			this.SetTutorialImage(this.loadedTexture);
		}
		else if (this.playerData != null && this.PlayerPhoto != null && (string.IsNullOrEmpty(this.loadedImageName) || !this.loadedImageName.Equals(this.playerData.ImageName())))
		{
			// The photo stays hidden until ImageLoadCallback accepts a texture.
			this.PlayerPhoto.gameObject.SetActive(false);
			if (this.loadedTexture != null)
			{
				UnityEngine.Object.Destroy(this.loadedTexture);
				this.loadedImageName = null;
			}
			// StopAllCoroutines cancels every coroutine on this component, including an earlier
			// load still in progress.
			if (this.updateImageCoroutineRunning)
			{
				base.StopAllCoroutines();
			}
			this.updateImageCoroutineRunning = true;
			yield return base.StartCoroutine(ImageLoader.LoadPlayerImage(this.playerData, new Action<Texture2D, string>(this.ImageLoadCallback)));
			this.updateImageCoroutineRunning = false;
		}
		yield break;
	}

	private void SetTutorialImage(Texture2D texture)
	{
		if (this.PlayerPhoto != null && texture != null)
		{
			this.PlayerPhoto.mainTexture = texture;
			this.PlayerPhoto.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Any previous texture is destroyed first. The new texture is kept only if its name matches
	/// the current player's image name, since Set may have switched players while the load was
	/// pending; a mismatched texture is destroyed. A matching null texture leaves the photo hidden.
	/// </summary>
	private void ImageLoadCallback(Texture2D texture, string imageName)
	{
		if (this.loadedTexture != null)
		{
			UnityEngine.Object.Destroy(this.loadedTexture);
			this.loadedImageName = null;
		}
		if (this.PlayerPhoto != null && imageName.Equals(this.playerData.ImageName()))
		{
			if (texture != null)
			{
				this.loadedTexture = texture;
				this.PlayerPhoto.mainTexture = texture;
				this.PlayerPhoto.gameObject.SetActive(true);
				this.loadedImageName = this.playerData.ImageName();
			}
		}
		else
		{
			UnityEngine.Object.Destroy(texture);
		}
	}

	/// <summary>
	/// Instantiates StarRatingPrefab under StarRatings the first time no StarRating is assigned,
	/// then reuses that instance.
	/// </summary>
	private void ShowStarRating(float rating)
	{
		if (this.StarRatingItem == null && this.StarRatingPrefab != null)
		{
			this.starRatingInstance = (GameObject)UnityEngine.Object.Instantiate(this.StarRatingPrefab);
			this.starRatingInstance.transform.parent = this.StarRatings;
			this.starRatingInstance.transform.localPosition = Vector3.zero;
			this.starRatingInstance.transform.localScale = Vector3.one;
			this.starRatingInstance.transform.localRotation = Quaternion.identity;
			this.StarRatingItem = this.starRatingInstance.GetComponent<StarRating>();
		}
		if (this.StarRatingItem != null)
		{
			this.StarRatingItem.Set(rating);
		}
		// Ribbons change only when all three are assigned: below 2.5 shows bronze, 2.5 up to below
		// 4 shows silver, and 4 or more shows gold; for example, 3.9 shows silver and 4.0 shows
		// gold.
		if (this.ribbonBronze != null && this.ribbonSilver != null && this.ribbonGold != null)
		{
			if (rating < 2.5f)
			{
				this.ribbonBronze.SetActive(true);
				this.ribbonSilver.SetActive(false);
				this.ribbonGold.SetActive(false);
			}
			else if (rating < 4f)
			{
				this.ribbonBronze.SetActive(false);
				this.ribbonSilver.SetActive(true);
				this.ribbonGold.SetActive(false);
			}
			else
			{
				this.ribbonBronze.SetActive(false);
				this.ribbonSilver.SetActive(false);
				this.ribbonGold.SetActive(true);
			}
		}
	}
}
