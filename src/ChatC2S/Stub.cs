/*
 * Decodes incoming ChatC2S messages and hands each one to a replaceable handler delegate.
 * ProcessReceivedMessage reads an RmiID first, picks the matching case, reads that call's
 * arguments in a fixed order, builds an RmiContext from the received message and invokes the
 * delegate stored for that ID. When their enable flags are set, optional debug notification and
 * before/after profiling hooks wrap each invocation. An unmatched ID restores the message's read
 * offset and returns false, while a matched ID returns true even when its handler reports false.
 * The three handler fields start as placeholders returning false and are replaced by assigning new
 * delegates.
 */
using Nettention.Proud;
using System;

namespace ChatC2S
{
    // Declaration of stub class with methods to be overridden.
    internal sealed class Stub : RmiStub
    {
        /// <summary>
        /// A message whose leading RmiID equals one of these three values goes to the matching case
        /// in ProcessReceivedMessage, and any other value falls to the default case.
        /// </summary>
        private const RmiID RmiID_RequestChatLogon = (RmiID)2001;
        private const RmiID RmiID_RequestMoveChannel = (RmiID)2002;
        private const RmiID RmiID_RequestMoveChannel_Login = (RmiID)2003;

        private static string RmiName_RequestChatLogon;
        private static string RmiName_First;
        private static string RmiName_RequestMoveChannel;
        private static string RmiName_RequestMoveChannel_Login;

        // Delegate types to implement RMI.
        public delegate bool RequestChatLogonDelegate(HostID remote, RmiContext rmiContext, string sessionID);
        /// <summary>
        /// Every delegate type takes the sender's HostID and a per-call RmiContext first, then that
        /// call's decoded arguments; its bool result decides whether a not-implemented warning is
        /// shown.
        /// </summary>
        public delegate bool RequestMoveChannelDelegate(HostID remote, RmiContext rmiContext, uint channelNumber);
        public delegate bool RequestMoveChannel_LoginDelegate(HostID remote, RmiContext rmiContext, string sessionID, uint channelNumber);

        // Implement below member variables to provide your own RMI implementation.
        public RequestChatLogonDelegate RequestChatLogon;
        /// <summary>
        /// ProcessReceivedMessage invokes these fields directly with no null check, so a
        /// replacement must be a non-null delegate.
        /// </summary>
        public RequestMoveChannelDelegate RequestMoveChannel;
        public RequestMoveChannel_LoginDelegate RequestMoveChannel_Login;
        // Constructor. Set default implementation to all available RMI.
        public Stub()
        {
            // Each placeholder returns false, so an unreplaced handler makes
            // ProcessReceivedMessage show a not-implemented warning for that RMI while still
            // returning true.
            RequestChatLogon = new RequestChatLogonDelegate((remote, rmiContext, sessionID) =>
            {
                return false;
            }
            );
            RequestMoveChannel = new RequestMoveChannelDelegate((remote, rmiContext, channelNumber) =>
            {
                return false;
            }
            );
            RequestMoveChannel_Login = new RequestMoveChannel_LoginDelegate((remote, rmiContext, sessionID, channelNumber) =>
            {
                return false;
            }
            );
        }

        /// <summary>
        /// Implementation of RmiStub.ProcessReceivedMessage()
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // A HostID_None sender only triggers a warning; decoding and dispatch continue with
            // that value.
            HostID remote = pa.RemoteHostID;
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            Message __msg = pa.ReadOnlyMessage;
            // Saved on entry so the default path can put the offset back after the RmiID has been
            // read.
            int readOffset_backup = __msg.ReadOffset;

            RmiID __rmiID;
            // An unreadable RmiID returns false at once, and the offset restore at the end is
            // skipped on this path.
            if (!__msg.Read(out __rmiID))
                return false;

            switch (__rmiID)
            {
                case RmiID_RequestChatLogon:
                    {
                        // A fresh context is built for each call, carrying the sender, whether the
                        // message was relayed, and the hostTag passed in by the caller.
                        RmiContext __rmiContext = new RmiContext();
                        __rmiContext.sentFrom = pa.RemoteHostID;
                        __rmiContext.relayed = pa.IsRelayed;
                        __rmiContext.hostTag = hostTag;
                        string sessionID;
                        // Arguments are read sequentially from the current offset, so their order
                        // here must match the order in which they were written into the message.
                        Marshaler.Read(__msg, out sessionID);
                        // Called only after every argument of this RMI has been read, with the
                        // fully qualified RMI name.
                        core.PostCheckReadMessage(__msg, "ChatC2S.RequestChatLogon");

                        if (enableNotifyCallFromStub)
                        {
                            // Arguments are joined, each followed by ", ", so a sessionID of "abc"
                            // gives "abc, ".
                            string debugString = string.Empty;
                            debugString += sessionID.ToString() + ", ";
                            NotifyCallFromStub(RmiID_RequestChatLogon, "ChatC2S.RequestChatLogon", debugString);
                        }
                        // Stays null unless profiling is on, and the after-summary below is built
                        // separately rather than from it.
                        BeforeRmiSummary __profileSummary = null;
                        if (enableStubProfiling)
                        {
                            __profileSummary = new BeforeRmiSummary();
                            __profileSummary.rmiID = RmiID_RequestChatLogon;
                            __profileSummary.rmiName = "ChatC2S.RequestChatLogon";
                            __profileSummary.hostID = remote;
                            __profileSummary.hostTag = hostTag;
                            BeforeRmiInvocation(__profileSummary);
                        }
                        // The start time is taken even with profiling off, but it is only used for
                        // elapsedTime; readings of 1000 and 1012 ms give an elapsedTime of 12.
                        long __ticks = PreciseCurrentTime.GetTimeMs();
                        bool __ret = RequestChatLogon(remote, __rmiContext, sessionID);
                        // A false result only produces a warning; the message still counts as
                        // handled and the case returns true.
                        if (__ret == false)
                            core.ShowNotImplementedRmiWarning("ChatC2S.RequestChatLogon");
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __profileSummary2 = new AfterRmiSummary();
                            __profileSummary2.rmiID = RmiID_RequestChatLogon;
                            __profileSummary2.rmiName = "ChatC2S.RequestChatLogon";
                            __profileSummary2.hostID = remote;
                            __profileSummary2.hostTag = hostTag;
                            __profileSummary2.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ticks;
                            AfterRmiInvocation(__profileSummary2);
                        }
                        // Returning true tells the caller this stub consumed the message.
                        return true;
                    }
                case RmiID_RequestMoveChannel:
                    {
                        RmiContext __rmiContext = new RmiContext();
                        __rmiContext.sentFrom = pa.RemoteHostID;
                        __rmiContext.relayed = pa.IsRelayed;
                        __rmiContext.hostTag = hostTag;
                        uint channelNumber;
                        // RequestMoveChannel carries only a channel number and no session ID.
                        Marshaler.Read(__msg, out channelNumber);
                        core.PostCheckReadMessage(__msg, "ChatC2S.RequestMoveChannel");

                        if (enableNotifyCallFromStub)
                        {
                            string debugString = string.Empty;
                            // A channel number of 7 yields the debug string "7, ".
                            debugString += channelNumber.ToString() + ", ";
                            NotifyCallFromStub(RmiID_RequestMoveChannel, "ChatC2S.RequestMoveChannel", debugString);
                        }
                        BeforeRmiSummary __profileSummary = null;
                        if (enableStubProfiling)
                        {
                            __profileSummary = new BeforeRmiSummary();
                            __profileSummary.rmiID = RmiID_RequestMoveChannel;
                            __profileSummary.rmiName = "ChatC2S.RequestMoveChannel";
                            __profileSummary.hostID = remote;
                            __profileSummary.hostTag = hostTag;
                            BeforeRmiInvocation(__profileSummary);
                        }
                        long __ticks = PreciseCurrentTime.GetTimeMs();
                        // The handler runs between the before and after profiling hooks, so
                        // elapsedTime covers the handler alone.
                        bool __ret = RequestMoveChannel(remote, __rmiContext, channelNumber);
                        if (__ret == false)
                            core.ShowNotImplementedRmiWarning("ChatC2S.RequestMoveChannel");
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __profileSummary2 = new AfterRmiSummary();
                            __profileSummary2.rmiID = RmiID_RequestMoveChannel;
                            __profileSummary2.rmiName = "ChatC2S.RequestMoveChannel";
                            __profileSummary2.hostID = remote;
                            __profileSummary2.hostTag = hostTag;
                            __profileSummary2.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ticks;
                            AfterRmiInvocation(__profileSummary2);
                        }
                        return true;
                    }
                case RmiID_RequestMoveChannel_Login:
                    {
                        RmiContext __rmiContext = new RmiContext();
                        __rmiContext.sentFrom = pa.RemoteHostID;
                        __rmiContext.relayed = pa.IsRelayed;
                        __rmiContext.hostTag = hostTag;
                        string sessionID;
                        uint channelNumber;
                        // The session ID comes before the channel number, so swapping these reads
                        // would misdecode every RequestMoveChannel_Login message.
                        Marshaler.Read(__msg, out sessionID);
                        Marshaler.Read(__msg, out channelNumber);
                        core.PostCheckReadMessage(__msg, "ChatC2S.RequestMoveChannel_Login");

                        if (enableNotifyCallFromStub)
                        {
                            string debugString = string.Empty;
                            debugString += sessionID.ToString() + ", ";
                            // For sessionID "abc" and channel 7, the combined string becomes "abc,
                            // 7, ".
                            debugString += channelNumber.ToString() + ", ";
                            NotifyCallFromStub(RmiID_RequestMoveChannel_Login, "ChatC2S.RequestMoveChannel_Login", debugString);
                        }
                        BeforeRmiSummary __profileSummary = null;
                        if (enableStubProfiling)
                        {
                            __profileSummary = new BeforeRmiSummary();
                            __profileSummary.rmiID = RmiID_RequestMoveChannel_Login;
                            __profileSummary.rmiName = "ChatC2S.RequestMoveChannel_Login";
                            __profileSummary.hostID = remote;
                            __profileSummary.hostTag = hostTag;
                            BeforeRmiInvocation(__profileSummary);
                        }
                        long __ticks = PreciseCurrentTime.GetTimeMs();
                        // This handler is invoked with both decoded arguments in the same order as
                        // they were read.
                        bool __ret = RequestMoveChannel_Login(remote, __rmiContext, sessionID, channelNumber);
                        if (__ret == false)
                            core.ShowNotImplementedRmiWarning("ChatC2S.RequestMoveChannel_Login");
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __profileSummary2 = new AfterRmiSummary();
                            __profileSummary2.rmiID = RmiID_RequestMoveChannel_Login;
                            __profileSummary2.rmiName = "ChatC2S.RequestMoveChannel_Login";
                            __profileSummary2.hostID = remote;
                            __profileSummary2.hostTag = hostTag;
                            __profileSummary2.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ticks;
                            AfterRmiInvocation(__profileSummary2);
                        }
                        return true;
                    }
                default:
                    // Unknown IDs leave the switch without calling any handler or hook.
                    break;
            }
            // Putting back the offset saved before the RmiID read leaves the message positioned as
            // it was on entry to this method.
            __msg.ReadOffset = readOffset_backup;
            // False means no case here matched the RmiID, as distinct from a handler returning
            // false.
            return false;
        }

        public override RmiID[] GetRmiIDList
        {
            get
            {
                // The list comes from the shared Common.RmiIDList rather than being built here
                // from the three constants above.
                return Common.RmiIDList;
            }
        }
    }
}
