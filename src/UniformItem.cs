/*
 * Shows a purchasable uniform with its price, currency, ownership marker and home and away
 * previews, and passes clicks to a callback. Set stores the uniform, the callback and the
 * ownership flag that ClickAction later reads, so Set must run before any click matters.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class UniformItem : MonoBehaviour
{
    public UILabel name;
    public UILabel price;
    public UILabel priceUnits;
    public UILabel own;
	public UniformView HomeUniformView;
	public UniformView AwayUniformView;

    Uniform _uniform;
    Action<Uniform> _action;
    bool _alreadyOwn = false;

    public void Set(Uniform uniform, bool alreadyOwn, Action<Uniform> action)
    {
        _uniform = uniform;
        _action = action;
        _alreadyOwn = alreadyOwn;

        if (own != null)
        {
            if (_alreadyOwn)
            {
                // The ownership marker is a fixed literal and is cleared to empty for uniforms not
                // owned.
                own.text = "Own";
            }
            else
            {
                own.text = System.String.Empty;
            }
        }

        // The price and currency come from the configured cost for this uniform's type, not from
        // the uniform object.
        UniformCost uniformCost = AppManager.Instance.Configuration.UniformCosts.GetByType(uniform.Type);

        if (price != null)
        {
            price.text = uniformCost.GetPriceForUser().ToString();
        }
        if (priceUnits != null)
        {
            priceUnits.text = uniformCost.PriceCurrencyType.ToString();
        }
		if(HomeUniformView != null)
		{
			HomeUniformView.Set(uniform.HomeUniform);
		}
		if(AwayUniformView != null)
		{
			AwayUniformView.Set(uniform.VisitingUniform);
		}
    }

    public void ClickAction()
    {
        // Clicks on an owned uniform are ignored, so the callback fires only for uniforms not yet
        // owned.
        if (_action != null && !_alreadyOwn)
        {
            _action(_uniform);
        }
    }
}
