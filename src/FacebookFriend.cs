/*
 * Row for one Facebook friend. Set shows the name and, when a texture is assigned, starts
 * downloading the picture from the friend's URL. DoAction plays a click and hands the friend's
 * data to the callback given to Set.
 */
using System.Collections;
using UnityEngine;
using System;

public class FacebookFriend : MonoBehaviour
{
	public UILabel NameLabel;
	public UITexture PictureTexture;
	
	FacebookFriendData _facebookFriendData;
	Action<FacebookFriendData> _callback;
	
	public void Set(FacebookFriendData facebookFriendData, Action<FacebookFriendData> callback)
	{
		_facebookFriendData = facebookFriendData;
		_callback = callback;
		if (NameLabel != null)
		{
			NameLabel.text = _facebookFriendData.name;
		}
		if (PictureTexture != null)
		{
			StartCoroutine(LoadPicture());
		}
	}
	
	IEnumerator LoadPicture()
	{
		Debug.Log("Loading facebook picture: " + _facebookFriendData.pictureUrl);
		// The coroutine waits on the download, then puts the result on the texture's material and
		// resizes it to pixel size.
		WWW www = new WWW(_facebookFriendData.pictureUrl);
		yield return www;
		PictureTexture.material.mainTexture = www.texture;
		PictureTexture.MakePixelPerfect();
	}
	
	public void DoAction()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		if (_callback != null)
		{
			_callback(_facebookFriendData);
		}
	}
}
