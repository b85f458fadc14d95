using System;
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;
using Raven.Net;

/// <summary>
/// The client of the chat server (ProudNet RMI). It logs on with the game session once the
/// connection is joined, keeps the channel the server gives and the lines it relays, moves
/// channels, and says the player's channel and guild chat and item acquisitions.
/// FrameMove must run every frame to hand the received messages to the stubs.
/// </summary>
public class TcpChatGameServer
{
    private NetClient netClient = null;
    private ChatC2S.Proxy chatProxy = new ChatC2S.Proxy();
    private ChatS2C.Stub chatStub = new ChatS2C.Stub();
    private CTC.Proxy ctcProxy = new CTC.Proxy();
    private CTC.Stub ctcStub = new CTC.Stub();

    private IpInfo serverAddress = null;
    private int connectBlock = NetManager.block_ChannelChat;

    public bool IsConnected { get; private set; }
    public bool IsLogon { get; private set; }
    public uint ChannelNumber { get; private set; }

    public TcpChatGameServer()
    {
        chatStub.ResponseChatLogonSuccess = OnChatLogonSuccess;
        chatStub.ResponseChatLogonFailed = OnChatLogonFailed;
        chatStub.ResponseMoveChannelsSuccess = OnMoveChannelSuccess;
        chatStub.NotifyOverlapLogon = OnOverlapLogon;
        chatStub.ResponseMoveChannelFailed = OnMoveChannelFailed;
        chatStub.NotifyBroadcastNoticeMessage = OnNotice;
        chatStub.NotifyChatBlockState = OnChatBlockState;
        ctcStub.CtoC_BroadcastChannelChatMessage = OnChannelChat;
        ctcStub.CtoC_BroadcastItemAcquireMessage = OnItemAcquire;
        ctcStub.CtoC_BroadcastGuildChatMessage = OnGuildChat;
    }

    /// <summary>
    /// The chat lines received since the logon, oldest first: the channel's (since the last channel
    /// move), the guild's and the item acquisitions relayed (the notices go to Chat_Funtor's system chat).
    /// </summary>
    public readonly List<TcpChatPacket.PacketChstMassage> ChannelMessages = new List<TcpChatPacket.PacketChstMassage>();
    public readonly List<TcpChatPacket.PacketChstMassage> GuildMessages = new List<TcpChatPacket.PacketChstMassage>();
    public readonly List<TcpChatPacket.PacketItemAcquire> ItemMessages = new List<TcpChatPacket.PacketItemAcquire>();

    /// <summary>
    /// Until when the server blocks the player's chat (the last block state it sent).
    /// </summary>
    public TcpChatPacket.PacketDateTime BlockLimitDate { get; private set; }

    /// <summary>
    /// The chat server's address (from the chat server info file).
    /// </summary>
    public void SetServer(IpInfo address)
    {
        serverAddress = address;
    }

    /// <summary>
    /// Starts the connection; the logon follows when the server has joined us.
    /// </summary>
    public bool Connect(int block)
    {
        connectBlock = block;

        if (netClient != null || serverAddress == null)
            return false;

        netClient = new NetClient();
        netClient.AttachProxy(chatProxy);
        netClient.AttachProxy(ctcProxy);
        netClient.AttachStub(chatStub);
        netClient.AttachStub(ctcStub);
        netClient.JoinServerCompleteHandler = OnJoinServerComplete;
        netClient.LeaveServerHandler = OnLeaveServer;

        NetConnectionParam param = new NetConnectionParam();
        param.serverIP = serverAddress.IP;
        param.serverPort = serverAddress.PORT;
        return netClient.Connect(param);
    }

    /// <summary>
    /// Connects again with the same parts, e.g. after the guild changed.
    /// </summary>
    public void ReConnect()
    {
        Disconnect();
        Connect(connectBlock);
    }

    public void Disconnect()
    {
        if (netClient != null)
        {
            netClient.Disconnect();
            netClient = null;
        }
        IsConnected = false;
        IsLogon = false;
    }

    /// <summary>
    /// Leaves the chat for good (restart, logout): disconnects and forgets the channel.
    /// </summary>
    public void ChattingExit()
    {
        Disconnect();
        ChannelNumber = 0;
        connectBlock = NetManager.block_ChannelChat;
    }

    public void FrameMove()
    {
        if (netClient != null)
            netClient.FrameMove();
    }

    /// <summary>
    /// Tells the other players (the guild, or everyone without a guild) that the player got an
    /// item: option holds the item code, its level, its class and where it came from.
    /// </summary>
    public void ReqItemAcquireMessage(CItem item, Chat_Funtor.EItemFromType fromType)
    {
        if (!IsLogon)
            return;

        TcpChatPacket.PacketItemAcquire packet = new TcpChatPacket.PacketItemAcquire();
        packet.usn = DummyDataManager.Instance.GameUser.m_GameUsn;
        packet.nickName = DummyDataManager.Instance.DefalutUserInfo.nickName;
        packet.option[0] = item.ItemCode;
        packet.option[1] = item.ItemLevel;
        packet.option[2] = item.ItemClass;
        packet.option[3] = (int)fromType;

        long guildSN = 0;
        if (GameClient.MyGuildManager.IsJoinGuild())
            guildSN = GameClient.MyGuildManager.MyGuildInfo.guildSN;

        ctcProxy.CtoC_BroadcastItemAcquireMessage(HostID.HostID_Server, RmiContext.ReliableSend, guildSN, MessageTypes.MessageType_Item, packet, PACKET_POSITION.CLIENT_SERVER);
    }

    /// <summary>
    /// Asks the server to move to another channel.
    /// </summary>
    public void MoveChannel(uint channelNumber)
    {
        if (!IsLogon)
            return;
        chatProxy.RequestMoveChannel(HostID.HostID_Server, RmiContext.ReliableSend, channelNumber);
    }

    /// <summary>
    /// Says the message to the player's channel.
    /// </summary>
    public void SendChannelChat(string message)
    {
        if (!IsLogon)
            return;
        ctcProxy.CtoC_BroadcastChannelChatMessage(HostID.HostID_Server, RmiContext.ReliableSend, MessageTypes.MessageType_Chat, NewChatPacket(message), PACKET_POSITION.CLIENT_SERVER);
    }

    /// <summary>
    /// Says the message to the player's guild.
    /// </summary>
    public void SendGuildChat(string message)
    {
        if (!IsLogon || !GameClient.MyGuildManager.IsJoinGuild())
            return;
        ctcProxy.CtoC_BroadcastGuildChatMessage(HostID.HostID_Server, RmiContext.ReliableSend, GameClient.MyGuildManager.MyGuildInfo.guildSN, MessageTypes.MessageType_Guild, NewChatPacket(message), PACKET_POSITION.CLIENT_SERVER);
    }

    TcpChatPacket.PacketChstMassage NewChatPacket(string message)
    {
        TcpChatPacket.PacketChstMassage packet = new TcpChatPacket.PacketChstMassage();
        packet.usn = DummyDataManager.Instance.GameUser.m_GameUsn;
        packet.nickName = DummyDataManager.Instance.DefalutUserInfo.nickName;
        packet.message = message;
        return packet;
    }

    void OnJoinServerComplete(ErrorInfo info)
    {
        if (info.errorType != ErrorType.Ok)
        {
            Debug.Log("[TcpChatGameServer] join failed : " + info.comment);
            netClient = null;
            return;
        }

        IsConnected = true;
        chatProxy.RequestChatLogon(HostID.HostID_Server, RmiContext.ReliableSend, HttpGameServer.SessionID);
    }

    void OnLeaveServer(ErrorInfo info)
    {
        IsConnected = false;
        IsLogon = false;
        netClient = null;
    }

    bool OnChatLogonSuccess(HostID remote, RmiContext rmiContext, uint channelNum)
    {
        IsLogon = true;
        ChannelNumber = channelNum;
        return true;
    }

    bool OnChatLogonFailed(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatLogonFailedReason reason)
    {
        Debug.Log("[TcpChatGameServer] logon failed : " + reason);
        IsLogon = false;
        return true;
    }

    bool OnMoveChannelSuccess(HostID remote, RmiContext rmiContext, uint channelNumber)
    {
        ChannelNumber = channelNumber;
        ChannelMessages.Clear();
        return true;
    }

    bool OnMoveChannelFailed(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatMoveChannelResult result)
    {
        Debug.Log("[TcpChatGameServer] move channel failed : " + result);
        return true;
    }

    bool OnNotice(HostID remote, RmiContext rmiContext, MessageTypes type, TcpChatPacket.PacketGameNotice param)
    {
        Chat_Funtor.AddSystemChat(param.Notice, Chat_Funtor.ESystemType._Notice);
        return true;
    }

    bool OnChatBlockState(HostID remote, RmiContext rmiContext, MessageTypes type, TcpChatPacket.PacketDateTime blockLimitDate)
    {
        BlockLimitDate = blockLimitDate;
        return true;
    }

    bool OnChannelChat(HostID remote, RmiContext rmiContext, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position)
    {
        ChannelMessages.Add(param);
        return true;
    }

    bool OnItemAcquire(HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketItemAcquire param, PACKET_POSITION position)
    {
        ItemMessages.Add(param);
        return true;
    }

    bool OnGuildChat(HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position)
    {
        GuildMessages.Add(param);
        return true;
    }

    /// <summary>
    /// The same account logged on elsewhere: this connection is dropped.
    /// </summary>
    bool OnOverlapLogon(HostID remote, RmiContext rmiContext, MessageTypes type)
    {
        Disconnect();
        return true;
    }
}
