/*
 * Tints a uniform preview. Each assigned sprite for a jersey, number, helmet, pants or sock part
 * receives the matching colour from the given uniform data. Unassigned sprites are skipped, so one
 * view can show only some of the parts. Set writes only colours, changes neither sprite shapes nor
 * visibility, and can be called again to retint the same view.
 */
using UnityEngine;
using Zenmetor.Localization;

public class UniformView : MonoBehaviour
{
	public UISprite JerseyGeneral;
	public UISprite NumberColor;
	public UISprite NumberOutlineColor;
	public UISprite JerseyCollarColor1;
	public UISprite JerseyCollarColor2;
	public UISprite JerseyShoulderColor;
	public UISprite JerseySleeveColor;
	public UISprite JerseySleeveStripe1;
	public UISprite JerseySleeveStripe2;
	public UISprite UndershirtSleeves;
	public UISprite HelmetBase;
	public UISprite HelmetGuard;
	public UISprite HelmetLine1;
	public UISprite HelmetLine2;
	public UISprite HelmetPlastic;
	public UISprite HelmetLogo;
	public UISprite PantsGeneral;
	public UISprite PantsStripe1;
	public UISprite PantsStripe2;
	public UISprite PantsSocksUpper;
	public UISprite PantsSocksLower;

	/// <summary>
	/// Each part is set on its own, so the order of the checks doesn't matter. One component type
	/// serves for both the home and away previews, since the caller passes in which uniform data to
	/// use.
	/// </summary>
	public void Set (UniformData uniform)
	{
		if (JerseyGeneral != null)
		{
			JerseyGeneral.color = uniform.JerseyGeneralColor32;
		}
		if (NumberColor != null)
		{
			NumberColor.color = uniform.NumberColor32;
		}
		if (NumberOutlineColor != null)
		{
			NumberOutlineColor.color = uniform.NumberOutlineColor32;
		}
		if (JerseyCollarColor1 != null)
		{
			JerseyCollarColor1.color = uniform.Collar1Color32;
		}
		if (JerseyCollarColor2 != null)
		{
			JerseyCollarColor2.color = uniform.Collar2Color32;
		}
		if (JerseyShoulderColor != null)
		{
			JerseyShoulderColor.color = uniform.ShoulderColor32;
		}
		if (JerseySleeveColor != null)
		{
			JerseySleeveColor.color = uniform.JerseySleeveColor32;
		}
		if (JerseySleeveStripe1 != null)
		{
			JerseySleeveStripe1.color = uniform.SleeveStripe1Color32;
		}
		if (JerseySleeveStripe2 != null)
		{
			JerseySleeveStripe2.color = uniform.SleeveStripe2Color32;
		}
		if (UndershirtSleeves != null)
		{
			// Undershirt sleeves read their own UnderSleeveColor32, separate from the jersey
			// sleeve colour set above.
			UndershirtSleeves.color = uniform.UnderSleeveColor32;
		}
		if (HelmetBase != null)
		{
			HelmetBase.color = uniform.HelmetGeneralColor32;
		}
		if (HelmetGuard != null)
		{
			HelmetGuard.color = uniform.HelmetGuardColor32;
		}
		if (HelmetLine1 != null)
		{
			HelmetLine1.color = uniform.HelmetLine1Color32;
		}
		if (HelmetLine2 != null)
		{
			HelmetLine2.color = uniform.HelmetLine2Color32;
		}
		if (HelmetPlastic != null)
		{
			HelmetPlastic.color = uniform.HelmetPlasticColor32;
		}
		if (HelmetLogo != null)
		{
			HelmetLogo.color = uniform.HelmetLogoColor32;
		}
		if (PantsGeneral != null)
		{
			PantsGeneral.color = uniform.PantsGeneralColor32;
		}
		if (PantsStripe1 != null)
		{
			PantsStripe1.color = uniform.PantsStripe1Color32;
		}
		if (PantsStripe2 != null)
		{
			PantsStripe2.color = uniform.PantsStripe2Color32;
		}
		if (PantsSocksUpper != null)
		{
			// Socks are split into upper and lower colours mapped to two separate sprites.
			PantsSocksUpper.color = uniform.SockUpperColor32;
		}
		if (PantsSocksLower != null)
		{
			PantsSocksLower.color = uniform.SockLowerColor32;
		}
	}
	
}
