/*
 * Holds the play callback for the post-game matchup dialog; PlayPressed runs it and closes the
 * dialog, but only when the HUD accepts the click on this object's collider.
 */
using System;
using UnityEngine;

public class DialogPostGameMatchup : UIDialog
{		
	private Action playCallback;
	private GameData activeGame;
	
	public void Init(GameData activeGame, Action playCallback)
	{
		this.playCallback = playCallback;
		this.activeGame = activeGame;
	}
	
	public void PlayPressed()
	{
		if (!HUDController.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
		{
			return;
		}
		
		if (playCallback != null)
		{
			playCallback();
		}
		
		this.Close();
	}
}
