/*
 * Friend row with a checkbox. Set only stores the data, callbacks and delay. The picture is loaded
 * when the component is enabled and has data, after waiting the given delay. Checkbox changes are
 * passed on with the friend's data.
 */
using System.Collections;
using UnityEngine;
using System;

public class FacebookFriendCheckbox : MonoBehaviour
{
	public UILabel NameLabel;
	public UITexture PictureTexture;
	
	FacebookFriendData _facebookFriendData;
	Action<FacebookFriendData> _callback;
	Action <FacebookFriendData, bool> _checkboxClickedCallback;
	/// <summary>
	/// Set only after a download finishes. If the object is disabled mid-load, Unity stops the
	/// coroutine, so the next OnEnable starts it again.
	/// </summary>
	bool pictureLoaded = false;
	float _pictureLoadDelay;
	
	public void Set(FacebookFriendData facebookFriendData, Action<FacebookFriendData> callback, Action<FacebookFriendData, bool> checkboxClickedCallback, float pictureLoadDelay)
	{
		_facebookFriendData = facebookFriendData;
		_callback = callback;
		_checkboxClickedCallback = checkboxClickedCallback;
		_pictureLoadDelay = pictureLoadDelay;
		if (NameLabel != null)
		{
			NameLabel.text = _facebookFriendData.name;
		}
	}
	
	public void DoAction()
	{
		if (_callback != null)
		{
			_callback(_facebookFriendData);
		}
	}
	
	void OnEnable()
	{
		if (PictureTexture != null && _facebookFriendData != null && !pictureLoaded)
		{
			StartCoroutine(LoadPicture());
		}
	}
	public void OnCheckboxActivate(bool active)
	{
		if(_checkboxClickedCallback != null)
		{
			_checkboxClickedCallback(_facebookFriendData, active);
		}
	}
	
	public FacebookFriendData GetFacebookFriendData()
	{
		return _facebookFriendData;
	}
	
	IEnumerator LoadPicture()
	{
		// Waits the delay passed to Set before requesting the picture.
		yield return new WaitForSeconds(_pictureLoadDelay);
		WWW www = new WWW(_facebookFriendData.pictureUrl);
		yield return www;
		PictureTexture.material.mainTexture = www.texture;
		PictureTexture.MakePixelPerfect();
		pictureLoaded = true;
	}
}
