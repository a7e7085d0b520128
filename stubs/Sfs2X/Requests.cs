// Stand-in for the SmartFoxServer 2X client API, written for this project.

using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    // Marker for everything SmartFox.Send accepts; SfsServer reads the request types directly.
    public interface IRequest
    {
    }

    public class LoginRequest : IRequest
    {
        internal readonly string UserName, ZoneName;

        /// <summary>
        /// The password is dropped here; the real request sends it to the server for the zone's
        /// login check.
        /// </summary>
        public LoginRequest(string userName, string password, string zoneName)
        {
            UserName = userName;
            ZoneName = zoneName;
        }
    }

    public class ExtensionRequest : IRequest
    {
        internal readonly string Command;
        internal readonly ISFSObject Params;

        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            Command = extCmd;
            Params = parameters ?? new SFSObject();
        }
    }

    // Joins a room by name.
    public class JoinRoomRequest : IRequest
    {
        internal readonly string Name;
        internal readonly bool AsSpectator;

        /// <summary>
        /// pass and roomIdToLeave are ignored here; the real request sends both, so a protected
        /// room needs its password and a given room id is left.
        /// </summary>
        public JoinRoomRequest(string name, string pass = null, int? roomIdToLeave = null, bool asSpectator = false)
        {
            Name = name;
            AsSpectator = asSpectator;
        }
    }

    public class LeaveRoomRequest : IRequest
    {
        internal readonly Room Room;

        public LeaveRoomRequest(Room room)
        {
            Room = room;
        }
    }

    public class RoomSettings
    {
        public RoomSettings(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public string GroupId { get; set; } = "default";
        public int MaxUsers { get; set; } = 10;
        public int MaxSpectators { get; set; } = 0;
        public bool IsGame { get; set; }
        public List<RoomVariable> Variables { get; set; } = new List<RoomVariable>();
    }

    public class CreateRoomRequest : IRequest
    {
        internal readonly RoomSettings Settings;

        public CreateRoomRequest(RoomSettings settings)
        {
            Settings = settings;
        }
    }

    public class SetUserVariablesRequest : IRequest
    {
        internal readonly List<UserVariable> Variables;

        public SetUserVariablesRequest(List<UserVariable> userVariables)
        {
            Variables = new List<UserVariable>(userVariables ?? new List<UserVariable>());
        }
    }

    public class SetRoomVariablesRequest : IRequest
    {
        internal readonly List<RoomVariable> Variables;
        internal readonly Room Room;

        public SetRoomVariablesRequest(List<RoomVariable> roomVariables, Room room = null)
        {
            Variables = new List<RoomVariable>(roomVariables ?? new List<RoomVariable>());
            Room = room;
        }
    }
}

namespace Sfs2X.Requests.Game
{
    public class InviteUsersRequest : IRequest
    {
        internal readonly List<object> InvitedUsers;
        internal readonly ISFSObject Params;

        /// <summary>
        /// secondsForAnswer is dropped, so invitations here never expire, as real ones do after
        /// that many seconds.
        /// </summary>
        public InviteUsersRequest(List<object> invitedUsers, int secondsForAnswer, ISFSObject parameters)
        {
            InvitedUsers = new List<object>(invitedUsers ?? new List<object>());
            Params = parameters;
        }
    }

    public class InvitationReplyRequest : IRequest
    {
        internal readonly Invitation Invitation;
        internal readonly InvitationReply Reply;

        public InvitationReplyRequest(Invitation invitation, InvitationReply invitationReply)
        {
            Invitation = invitation;
            Reply = invitationReply;
        }
    }
}
