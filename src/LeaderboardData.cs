/*
 * One leaderboard row. GooglePlayGamesHelper fills it with the stored score divided by 1000 and
 * player profile details. Reset clears every field to its default, and Copy copies field by field,
 * acting as Reset when given null.
 */
using UnityEngine;

public class LeaderboardData
{
	public string	ID;
	public string	userName;
	public Texture2D	userImage;
	public int		rank;
	public float	value;
	public string	formattedValue;
	public bool		friend;
	public string	metadata;
	public ulong	context;

	public void Reset()
	{
		ID					= null;
		userName			= null;
		userImage			= null;
		rank				= 0;
		value				= 0;
		formattedValue		= null;
		friend				= false;
		metadata			= null;
		context				= 0;
	}

	public void	Copy(LeaderboardData leaderboardData)
	{
		if(leaderboardData == null)
		{
			Reset();
			return;
		}

		ID					= leaderboardData.ID;
		// Field assignment shares references, so both rows point to the same userImage texture.
		userName			= leaderboardData.userName;
		userImage			= leaderboardData.userImage;
		rank				= leaderboardData.rank;
		value				= leaderboardData.value;
		formattedValue		= leaderboardData.formattedValue;
		friend				= leaderboardData.friend;
		metadata			= leaderboardData.metadata;
		context				= leaderboardData.context;
	}
}
