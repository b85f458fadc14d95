using System.Collections.Generic;

namespace GuildWar
{
	/// <summary>
	/// The guild war outside the battle: the player's team sent by the server, which opens the
	/// ready screen, and the clean-up when a war ends.
	/// </summary>
	public class GuildWar_OutGameMan
	{
		public class Req
		{
			public long guildSN;
		}

		public class Res
		{
			public int resultCode;
			public UserInfo_GuildWar[] userTeam;
		}

		public List<UserInfo_GuildWar> UserTeam = new List<UserInfo_GuildWar>();

		private bool m_requesting;

		/// <summary>
		/// Asks for the player's guild war team; on success the ready screen opens. False when a
		/// request is already under way.
		/// </summary>
		public bool Request_UserTeamInfo(UIGuildWar_Search caller)
		{
			if (m_requesting)
				return false;
			m_requesting = true;

			Req req = new Req();
			req.guildSN = GameClient.MyGuildManager.MyGuildInfo.guildSN;
			GameServerPost.Send<Req, Res>("GuildWar_UserTeamInfo", req, (res) =>
			{
				m_requesting = false;
				if (res == null || res.resultCode != GuildManager.GuildResultSuccess)
					return;

				UserTeam.Clear();
				if (res.userTeam != null)
					UserTeam.AddRange(res.userTeam);
				GameClient.Instance.PushStage(UIStats.e_UIGUILDWAR_READY);
			});
			return true;
		}

		public void End_GuildWar()
		{
			UserTeam.Clear();
			GuildWarInfo_InGame.Instance.ATeamActors.Clear();
			GuildWarInfo_InGame.Instance.BTeamActors.Clear();
		}
	}
}
