/*
 * Unity component whose Set method takes scoreboard data; its body is empty.
 */
using UnityEngine;

public class FullScoreboard : MonoBehaviour
{
	public FullScoreboard()
	{
	}

	public void Set(ScoreboardData scoreboard)
	{
	}
}
