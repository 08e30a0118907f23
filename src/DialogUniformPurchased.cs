/*
 * Confirms a uniform purchase. Set fills the labels, shows the uniform's ID and its home and
 * visiting looks, and stores the OK callback. OKAction calls that callback with true, plays the
 * slide sound and closes the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogUniformPurchased : UIDialog {

    public UILabel _title;
    public UILabel _youGot;
    public UILabel _itemInfo;
    public UniformView HomeUniformView;
    public UniformView VisitingUniformView;

    private Action<bool> _okAction;

    public void Set(Uniform uniform, Action<bool> okAction)
    {
        if ( _title != null ) _title.text = Strings.GetString("UNIFORM PURCHASED!");
        if ( _youGot != null) _youGot.text = Strings.GetString("You Got:");
        if ( _itemInfo != null ) _itemInfo.text = uniform.ID;

        if (HomeUniformView != null)
        {
            HomeUniformView.Set(uniform.HomeUniform);
        }
        if (VisitingUniformView != null)
        {
            VisitingUniformView.Set(uniform.VisitingUniform);
        }

        _okAction = okAction;
    }

    public void OKAction()
    {
        if ( _okAction != null )
            _okAction(true);

        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }
}
