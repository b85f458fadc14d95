#if USE_NET_RANK_SYSTEM
using System;
using System.Collections.Generic;

using UnityEngine;

public class FenretoRankingGuild : MonoBehaviour
{
    public class GuildRankData
    {
        public string guildName;
        public int guildEmblem;
        public int guildLv;
        public string masterName;
        public int maxGuildPerson;
        public int guildPerson;
        public string guildAutoConsentFlag;
    }

    public class GuildRankInfo
    {
        public float    rankRate;
        public Int64    rank;
        public Int64    score;
        public Int64    totalMember;
        public Int64    numberOfClans;
        public string[] lastSeasonReward;

        public GuildRankInfo()
        {
            rankRate            = -1.0f;
            rank                = -1;
            score               = -1;
            totalMember         = -1;
            numberOfClans       = -1;
            lastSeasonReward    = new string[0];
        }
    }

    public static void RequestGuildRankInfo(long inGuildID, Action<GuildRankInfo> ret)
    {
        FenretoRanking.RequestClanInfo(
                FenretoRanking.GameCode_Init,
                FenretoRanking.RankModeGuild,
                null,
                inGuildID,
                0,
                delegate(FenretoRanking.ProtocolClanInfo.Res inRes)
                {
                    if (inRes != null)
                    {
                        if (inRes.resultCode >= 0)
                        {
                            GuildRankInfo rankInfo = new GuildRankInfo();
                            rankInfo.rankRate           = inRes.rankRate;
                            rankInfo.rank               = inRes.rank;
                            rankInfo.score              = inRes.score;
                            rankInfo.totalMember        = inRes.totalMember;
                            rankInfo.numberOfClans      = inRes.numberOfClans;
                            rankInfo.lastSeasonReward   = inRes.lastSeasonReward;

                            ret(rankInfo);
                        }
                        else
                        {
                            ret(null);
                        }
                    }
                    else
                    {
                        ret(null);
                    }
                });
    }

    public static void RequestRankList(int startIndex, int endIndex, int season, Action<List<GuildInfo>> ret)
    {
        FenretoRanking.RequestClanList(
                FenretoRanking.GameCode_Init,
                FenretoRanking.RankModeGuild,
                null,
                season,
                startIndex,
                endIndex,
                delegate(FenretoRanking.ProtocolClanList.Res inRes)
                {
                    if (inRes != null)
                    {
                        if (inRes.resultCode >= 0)
                        {
                            if (inRes.ranking == null)
                            {
                                ret(null);
                                return;
                            }

                            List<GuildInfo> ListData = new List<GuildInfo>();
                            for (int i = 0; i < inRes.ranking.Length; ++i)
                            {
                                GuildInfo guildInfo     = new GuildInfo();
                                guildInfo.guildSN       = inRes.ranking[i].clanCode;
                                guildInfo.guildName     = inRes.ranking[i].clanName;
                                guildInfo.Rank          = i + startIndex;
                                guildInfo.Score         = (int) inRes.ranking[i].score;

                                if (inRes.ranking[i].extraInfo != null)
                                {
                                    if (inRes.ranking[i].extraInfo != string.Empty)
                                    {
                                        GuildRankData guildRankData = JsonParse.Deserialize<GuildRankData>(inRes.ranking[i].extraInfo);
                                        guildInfo.guildEmblem               = (short) guildRankData.guildEmblem;
                                        guildInfo.guildLv                   = guildRankData.guildLv;
                                        guildInfo.guildMasterName           = guildRankData.masterName;
                                        guildInfo.guildPerson               = guildRankData.guildPerson;
                                        guildInfo.guildLevPerson            = guildRankData.maxGuildPerson;
                                        guildInfo.guildAutoConsentFlag      = guildRankData.guildAutoConsentFlag;
                                    }
                                }

                                ListData.Add(guildInfo);
                            }

                            ret(ListData);
                        }
                        else
                        {
                            ret(null);
                        }
                    }
                    else
                    {
                        ret(null);
                    }
                });
    }
}
#endif // USE_NET_RANK_SYSTEM
