// Stand-in for the SmartFoxServer 2X client API, written for this project.

using System.Globalization;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    // One User object per login, shared by every client that sees it.
    public class User
    {
        internal readonly Dictionary<string, UserVariable> Vars = new Dictionary<string, UserVariable>();
        internal readonly List<Room> Joined = new List<Room>();

        internal User(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        /// <summary>
        /// Gives only the name here; the real User.ToString also reports the id and whether the
        /// user is the local one.
        /// </summary>
        public override string ToString() => Name;

        public UserVariable GetVariable(string name) => Vars.TryGetValue(name, out var v) ? v : null;
        public bool ContainsVariable(string name) => Vars.ContainsKey(name);
    }

    // One Room object per room, shared by every client; its lists are copies of the live state.
    public class Room
    {
        internal readonly Dictionary<string, RoomVariable> Vars = new Dictionary<string, RoomVariable>();
        internal readonly List<User> Members = new List<User>();
        internal readonly HashSet<User> Spectators = new HashSet<User>();

        internal Room(int id, string name, string groupId, bool isGame, int maxUsers, int maxSpectators)
        {
            Id = id;
            Name = name;
            GroupId = groupId;
            IsGame = isGame;
            MaxUsers = maxUsers;
            MaxSpectators = maxSpectators;
        }

        public int Id { get; }
        public string Name { get; }
        public string GroupId { get; }
        public bool IsGame { get; }
        public int MaxUsers { get; }
        public int MaxSpectators { get; }
        public int UserCount => Members.Count - Spectators.Count;
        public int SpectatorCount => Spectators.Count;
        public List<User> UserList => Members.ToList();
        public List<User> PlayerList => Members.Where(u => !Spectators.Contains(u)).ToList();

        public User GetUserByName(string name) => Members.FirstOrDefault(u => u.Name == name);
        public bool ContainsUser(User user) => Members.Contains(user);
        public RoomVariable GetVariable(string name) => Vars.TryGetValue(name, out var v) ? v : null;
        public bool ContainsVariable(string name) => Vars.ContainsKey(name);
    }
}

namespace Sfs2X.Entities.Variables
{
    /// <summary>
    /// Lacks the real Variable's Type, GetBoolValue and object-valued getters, so code calling them
    /// does not build against this stub.
    /// </summary>
    public interface Variable
    {
        string Name { get; }
        object Value { get; }
        int GetIntValue();
        double GetDoubleValue();
        string GetStringValue();
        bool IsNull();
    }

    public interface UserVariable : Variable { }

    public interface RoomVariable : Variable { }

    public abstract class BaseVariable
    {
        protected BaseVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; }
        public object Value { get; }

        public int GetIntValue() => Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        public double GetDoubleValue() => Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        public string GetStringValue() => Value == null ? null : Convert.ToString(Value, CultureInfo.InvariantCulture);
        public bool IsNull() => Value == null;
    }

    public class SFSUserVariable : BaseVariable, UserVariable
    {
        public SFSUserVariable(string name, object val) : base(name, val)
        {
        }
    }

    public class SFSRoomVariable : BaseVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val)
        {
        }
    }
}

namespace Sfs2X.Entities.Invitation
{
    public enum InvitationReply
    {
        ACCEPT,
        REFUSE
    }

    public interface Invitation
    {
        int Id { get; }
        User Inviter { get; }
        User Invitee { get; }
        ISFSObject Params { get; }
    }

    public class SFSInvitation : Invitation
    {
        public SFSInvitation(int id, User inviter, User invitee, ISFSObject parameters)
        {
            Id = id;
            Inviter = inviter;
            Invitee = invitee;
            Params = parameters ?? new SFSObject();
        }

        public int Id { get; }
        public User Inviter { get; }
        public User Invitee { get; }
        public ISFSObject Params { get; }
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IRoomManager
    {
        List<Room> GetRoomListFromGroup(string groupId);
        Room GetRoomByName(string name);
    }
}
