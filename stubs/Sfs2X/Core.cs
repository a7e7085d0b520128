// Stand-in for the SmartFoxServer 2X client API, written for this project.

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args = null)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; }
        public IDictionary<string, object> Params { get; }

        // Brings the shared entities to the state the event reports, as a client's own copy would be.
        internal Action BeforeDispatch;
    }

    /// <summary>
    /// Only these event types exist in this stub; the SmartFoxServer 2X SFSEvent also defines
    /// others, such as CONNECTION_LOST and LOGOUT.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string ROOM_ADD = "roomAdd";
        public const string ROOM_CREATION_ERROR = "roomCreationError";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
        public const string INVITATION = "invitation";
        public const string INVITATION_REPLY = "invitationReply";

        public SFSEvent(string type, IDictionary<string, object> args = null) : base(type, args)
        {
        }
    }
}
