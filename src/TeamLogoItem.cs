using UnityEngine;

/// <summary>
/// A team's helmet as the menus and dialogs draw it: the shell, its two stripes and its guard in
/// the colours of the team's kit, and the team's initial as the logo. Any part not assigned in the
/// prefab is skipped.
/// </summary>
public class TeamLogoItem : MonoBehaviour
{
    public UISprite Helmet;
    public UISprite HelmetLine1;
    public UISprite HelmetLine2;
    public UISprite HelmetGuard;
    public UILabel LogoLabel;
    public UILabel TeamNameLabel;

    /// <summary>
    /// Paints the helmet in the kit's colours and writes the team's initial on it. The logo takes
    /// the kit's UI override colour when it has one, else the helmet logo colour. With no kit the
    /// colours are left as they are; with no name the logo and name are cleared.
    /// </summary>
    public void Set(UniformData uniform, string teamName)
    {
        if (uniform != null)
        {
            if (Helmet != null)
            {
                Helmet.color = uniform.HelmetGeneralColor32;
            }
            if (HelmetLine1 != null)
            {
                HelmetLine1.color = uniform.HelmetLine1Color32;
            }
            if (HelmetLine2 != null)
            {
                HelmetLine2.color = uniform.HelmetLine2Color32;
            }
            if (HelmetGuard != null)
            {
                HelmetGuard.color = uniform.HelmetGuardColor32;
            }
            if (LogoLabel != null)
            {
                if (string.IsNullOrEmpty(uniform.HelmetLogoOverrideColorForUI))
                {
                    LogoLabel.color = uniform.HelmetLogoColor32;
                }
                else
                {
                    LogoLabel.color = UniformData.StringToColor(uniform.HelmetLogoOverrideColorForUI);
                }
            }
        }

        string name = string.IsNullOrEmpty(teamName) ? string.Empty : teamName.Trim();
        if (LogoLabel != null)
        {
            LogoLabel.text = name.Length > 0 ? name.Substring(0, 1).ToUpper() : string.Empty;
        }
        ScreenUtil.SafeSetText(TeamNameLabel, name);
    }
}
