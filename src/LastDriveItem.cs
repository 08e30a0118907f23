/*
 * Fills one row of a drive recap from a play log entry: text labels for down and distance, ball
 * spot, every event's result and the chosen event's gain or loss, plus a bar that spans the chosen
 * event's start and end yards. The chosen event is the last one whose start location is not -1, or
 * the first event if none qualifies. Yards map to local x at six units per yard, offset by -300,
 * so yard 0 sits at -300 and yard 100 at 300. When LeftToRight is false, both position and width
 * are negated to mirror the field. The bar goes to either PlayerGain or OpponentGain, and the
 * other is hidden, so one bar shows per row.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastDriveItem : MonoBehaviour {
	public UILabel DownLabel;
	public UILabel BallLabel;
	public UILabel PlayLabel;
	public UILabel YardLabel;
	
	public GameObject NoChange;
	public GameObject Gain;
	public GameObject Loss;
	
	public GameObject OpponentGain;
	public GameObject PlayerGain;
	
	public GameObject PlayerLoss;
	
	/// <summary>
	/// Events must be non-empty, because ReturnLastEventWithProgression reads index 0. The labels
	/// and the Gain, Loss and NoChange markers may be unassigned, but PlayerGain and OpponentGain
	/// must be assigned whenever the start location is 0 or more.
	/// </summary>
	public void Set(DriveRecapLogEntry.PlayLogEntry playLogEntry, bool LeftToRight) {
		// Get the Last Event With Progression, since there can be different events available, and we want to focus on the lastest (one with progression)
		DriveRecapLogEntry.EventLogEntry eventLogEntry = ReturnLastEventWithProgression(playLogEntry.Events);
		
		// See how many events we have first, so we can put it all in the same box
		if (PlayLabel != null) {
			PlayLabel.text = OrganizePlayResultText(playLogEntry.Events);
		}
		if (BallLabel != null) {
			BallLabel.text = playLogEntry.GetBallOnTextForOutput();
		}
		if (DownLabel != null) {
			DownLabel.text = playLogEntry.GetDownAndDistanceTextForOutput();
		}
		if (YardLabel != null) {
			YardLabel.transform.gameObject.SetActive(true);
			YardLabel.text = eventLogEntry.GetGainOrLossStringForOutput();
		}
		
		// Left to right, a forward arrow lights Gain and a backward arrow lights Loss; anything
		// else lights NoChange.
		if (LeftToRight) {
			if (eventLogEntry.ShowForwardArrowForThisEvent()) {
				if (Loss != null)
					Loss.SetActive(false);
				if (NoChange != null)
					NoChange.SetActive(false);
				if (Gain != null)
					Gain.SetActive(true);
				// A negative start location skips bar placement, so the bar objects keep whatever
				// position and visibility an earlier Set left them with.
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					float xPos = CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
					
					// A negative width means the end yard is before the start. Flipping it and
					// shifting x by the width puts x on the end yard. For example, start 40 and
					// end 30 give x -60 and width -60, which become x -120 (yard 30) and width 60.
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					// A zero-yard event still gets a narrow bar 2 units wide, shifted left by 1.5.
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForOpponent(xPos, xScale);
					} else {
						SetXForGain(xPos, xScale);
					}
				}
			} else  if (eventLogEntry.ShowBackwardArrowForThisEvent()) {
				if (Loss != null)
					Loss.SetActive(true);
				if (NoChange != null)
					NoChange.SetActive(false);
				if (Gain != null)
					Gain.SetActive(false);
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					float xPos = CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
				
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForOpponent(xPos, xScale);
					} else {
						SetXForGain(xPos, xScale);
					}
				}
			} else {
				if (Loss != null)
					Loss.SetActive(false);
				if (NoChange != null)
					NoChange.SetActive(true);
				if (Gain != null)
					Gain.SetActive(false);
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					float xPos = CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
				
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForOpponent(xPos, xScale);
					} else {
						SetXForGain(xPos, xScale);
					}
					
				}
			}
		} else {
			// Right to left swaps the meanings: a forward arrow lights Loss and a backward arrow
			// lights Gain, and defensive events go to PlayerGain instead of OpponentGain.
			if (eventLogEntry.ShowForwardArrowForThisEvent()) {
				if (Loss != null)
					Loss.SetActive(true);
				if (NoChange != null)
					NoChange.SetActive(false);
				if (Gain != null)
					Gain.SetActive(false);
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					// Mirroring negates both values before the same normalisation. For example,
					// start 40 and end 50 give x 60 and width -60, which become x 0 (mirrored yard
					// 50) and width 60.
					float xPos = -CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = -CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
					
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForGain(xPos, xScale);
					} else {
						SetXForOpponent(xPos, xScale);
					}
				}
			} else  if (eventLogEntry.ShowBackwardArrowForThisEvent()) {
				if (Loss != null)
					Loss.SetActive(false);
				if (NoChange != null)
					NoChange.SetActive(false);
				if (Gain != null)
					Gain.SetActive(true);
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					float xPos = -CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = -CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
					
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForGain (xPos, xScale);
					} else {
						SetXForOpponent (xPos, xScale);
					}
				}
			} else {
				if (Loss != null)
					Loss.SetActive(false);
				if (NoChange != null)
					NoChange.SetActive(true);
				if (Gain != null)
					Gain.SetActive(false);
				if (eventLogEntry.GetFieldStartLocationForPlayOutput() >= 0) {
					float xPos = -CalculateX(eventLogEntry.GetFieldStartLocationForPlayOutput());
					float xScale = -CalculateXScale(eventLogEntry.GetFieldStartLocationForPlayOutput(), eventLogEntry.GetFieldEndLocationForPlayOutput());
				
					if (xScale < 0) {
						xScale = -xScale;
						xPos -= xScale;
					}
					if (xScale == 0) {
						xScale = 2f;
						xPos -= 1.5f;
					}
					
					if (eventLogEntry.ShouldEventInfoBeForDefensiveTeam()) {
						SetXForGain(xPos, xScale);
					} else {
						SetXForOpponent(xPos, xScale);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only the x components of position and scale are replaced; y and z are kept from PlayerGain's
	/// current transform.
	/// </summary>
	private void SetXForGain(float newX, float newXScale) {
		PlayerGain.transform.localPosition = new Vector3(newX, PlayerGain.transform.localPosition.y, PlayerGain.transform.localPosition.z);
		PlayerGain.transform.localScale = new Vector3(newXScale, PlayerGain.transform.localScale.y, PlayerGain.transform.localScale.z);
		
		PlayerGain.SetActive(true);
		OpponentGain.SetActive(false);
	}
	
	private void SetXForOpponent(float newX, float newXScale) {
		// The y and z values are read from PlayerGain's transform, so this bar takes PlayerGain's
		// height, depth and y/z scale.
		OpponentGain.transform.localPosition = new Vector3(newX, PlayerGain.transform.localPosition.y, PlayerGain.transform.localPosition.z);
		OpponentGain.transform.localScale = new Vector3(newXScale, PlayerGain.transform.localScale.y, PlayerGain.transform.localScale.z);
		
		OpponentGain.SetActive(true);
		PlayerGain.SetActive(false);
	}

	/// <summary>
	/// Joins every event's result string with newlines, so one box holds all of them; an empty list
	/// yields an empty string.
	/// </summary>
	private string OrganizePlayResultText(List<DriveRecapLogEntry.EventLogEntry> eventLogEntries) {
		string eventString = string.Empty;
		
		if (eventLogEntries.Count > 0) {
			eventString = eventLogEntries[0].GetPlayResultStringForOutput();
			int numItems = eventLogEntries.Count;
			
			for (int a = 1; a < numItems; a++) {
				eventString += "\n" + eventLogEntries[a].GetPlayResultStringForOutput();
			}
		}
		
		return eventString;
	}
	
	/// <summary>
	/// For example, yard 25 becomes 25 × 6 − 300 = −150.
	/// </summary>
	private float CalculateX(int startingYard) {
		int actualYard = startingYard * 6;
		
		float xval = (float)actualYard;
		xval -= 300f;
	
		return xval;
	}
	
	/// <summary>
	/// For example, start 25 and end 35 give 60; an end before the start gives a negative width,
	/// which Set normalises.
	/// </summary>
	private float CalculateXScale(int startingYard, int endYard) {
		int yardDiff = endYard - startingYard;
		int actualGain = yardDiff * 6;
		
		return (float)actualGain;
	}
	
	/// <summary>
	/// Keeps overwriting the candidate while scanning, so the last event whose start is not -1
	/// wins. If none qualifies, the first event is returned; an empty list throws at the index 0
	/// read.
	/// </summary>
	private DriveRecapLogEntry.EventLogEntry ReturnLastEventWithProgression(List<DriveRecapLogEntry.EventLogEntry> eventLogEntries) {
		int numItems = eventLogEntries.Count;
		DriveRecapLogEntry.EventLogEntry eventLogEntryToReturn = eventLogEntries[0];
		
		for (int a = 0; a < numItems; a++) {
			if (eventLogEntries[a].GetFieldStartLocationForPlayOutput() != -1) {
				eventLogEntryToReturn = eventLogEntries[a];
			}
		}
		
		return eventLogEntryToReturn;
	}
}
