/*
 * Holds one leaderboard entry, with both the name and the score kept as strings.
 */
using UnityEngine;

public class LeaderboardDO  {
	public string name;
	public string score;
	
	public LeaderboardDO()
	{
		
	}
}
