// A small in-process stand-in for the SmartFoxServer 2X server, written for this project.

using System.Globalization;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;

namespace Sfs2X
{
    // One zone with a lobby, a "$SignUp.Submit" extension and an account store. Requests are handled
    // synchronously; the events they cause are delivered, in order, once the request is done.
    public static class SfsServer
    {
        public const string Host = "127.0.0.1";
        public const int Port = 9933;
        public const string ZoneName = "BasicExamples";
        public const string LobbyName = "The Lobby";
        private const string SignUpCommand = "$SignUp.Submit";

        private static readonly string[] IntFields = { "golds", "trophies", "extra_card_conversion", "extra_time", "extra_move_undo" };

        private class Account
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        }

        private static readonly object Sync = new object();
        private static readonly HashSet<SmartFox> clients = new HashSet<SmartFox>();
        private static readonly Dictionary<string, SmartFox> online = new Dictionary<string, SmartFox>();
        private static readonly List<Room> rooms = new List<Room>();
        private static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private static readonly Dictionary<int, Invitation> invitations = new Dictionary<int, Invitation>();
        private static readonly Queue<(SmartFox, BaseEvent)> outbox = new Queue<(SmartFox, BaseEvent)>();
        private static int nextUserId, nextRoomId, nextGuest, nextInvitationId;
        private static bool flushing;

        internal static readonly IRoomManager RoomManager = new ServerRoomManager();

        static SfsServer()
        {
            Reset();
        }

        public static void Reset()
        {
            lock (Sync)
            {
                foreach (var c in clients)
                {
                    c.Connected = false;
                    c.Me = null;
                }
                clients.Clear();
                online.Clear();
                rooms.Clear();
                accounts.Clear();
                invitations.Clear();
                outbox.Clear();
                nextUserId = nextRoomId = nextGuest = nextInvitationId = 0;
                rooms.Add(new Room(++nextRoomId, LobbyName, "default", false, int.MaxValue, 0));
            }
        }

        internal static void Connect(SmartFox client, string host, int port)
        {
            Run(() =>
            {
                if (client.Connected)
                    return;
                bool ok = port == Port && (host == Host || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase));
                if (ok)
                {
                    client.Connected = true;
                    clients.Add(client);
                }
                Post(client, SFSEvent.CONNECTION, "success", ok);
            });
        }

        internal static void Disconnect(SmartFox client)
        {
            Run(() =>
            {
                if (!client.Connected)
                    return;
                var me = client.Me;
                if (me != null)
                {
                    online.Remove(me.Name);
                    foreach (var room in me.Joined.ToList())
                        Leave(me, room);
                    client.Me = null;
                }
                // No CONNECTION_LOST event is posted here, whereas the real client fires one, with
                // reason manual, after a Disconnect call.
                client.Connected = false;
                clients.Remove(client);
            });
        }

        internal static void Handle(SmartFox client, IRequest request)
        {
            Run(() =>
            {
                if (!client.Connected)
                    return;
                if (request is LoginRequest login)
                {
                    Login(client, login);
                    return;
                }
                var me = client.Me;
                if (me == null)
                    return;
                switch (request)
                {
                    case ExtensionRequest r: Extension(client, r); break;
                    case SetUserVariablesRequest r: SetUserVariables(me, r.Variables); break;
                    case JoinRoomRequest r: JoinRoom(client, me, r); break;
                    case LeaveRoomRequest r:
                        var room = r.Room ?? client.LastJoinedRoom;
                        if (room != null && room.Members.Contains(me))
                            Leave(me, room);
                        break;
                    case CreateRoomRequest r: CreateRoom(client, me, r); break;
                    case SetRoomVariablesRequest r: SetRoomVariables(client, me, r); break;
                    case InviteUsersRequest r: Invite(me, r); break;
                    case InvitationReplyRequest r: Reply(me, r); break;
                }
            });
        }

        private static void Login(SmartFox client, LoginRequest r)
        {
            string name = r.UserName;
            if (r.ZoneName != ZoneName)
            {
                Post(client, SFSEvent.LOGIN_ERROR, "errorMessage", "Zone " + r.ZoneName + " does not exist", "errorCode", (short)2);
                return;
            }
            if (client.Me != null)
            {
                Post(client, SFSEvent.LOGIN_ERROR, "errorMessage", "Already logged in as " + client.Me.Name, "errorCode", (short)4);
                return;
            }
            if (string.IsNullOrEmpty(name))
            {
                do name = "Guest#" + ++nextGuest;
                while (online.ContainsKey(name));
            }
            else if (online.ContainsKey(name))
            {
                Post(client, SFSEvent.LOGIN_ERROR, "errorMessage", "User name " + name + " is already logged in", "errorCode", (short)6);
                return;
            }
            var user = new User(++nextUserId, name);
            if (accounts.TryGetValue(name, out var account))
                foreach (var kv in account.Values)
                    user.Vars[kv.Key] = new SFSUserVariable(kv.Key, kv.Value);
            client.Me = user;
            online[name] = client;
            Post(client, SFSEvent.LOGIN, "user", user);
        }

        private static void Extension(SmartFox client, ExtensionRequest r)
        {
            var res = new SFSObject();
            if (r.Command != SignUpCommand)
            {
                res.PutUtfString("errorMessage", "Unknown command");
            }
            else
            {
                string name = r.Params.GetUtfString("username");
                if (string.IsNullOrEmpty(name))
                {
                    res.PutUtfString("errorMessage", "Username is empty");
                }
                else if (accounts.ContainsKey(name))
                {
                    res.PutUtfString("errorMessage", "Username already in use");
                }
                else
                {
                    var account = new Account();
                    double.TryParse(r.Params.GetUtfString("money"), NumberStyles.Float, CultureInfo.InvariantCulture, out var money);
                    account.Values["money"] = money;
                    foreach (var field in IntFields)
                    {
                        int.TryParse(r.Params.GetUtfString(field), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n);
                        account.Values[field] = n;
                    }
                    accounts[name] = account;
                    res.PutBool("success", true);
                }
            }
            Post(client, SFSEvent.EXTENSION_RESPONSE, "cmd", r.Command, "params", res);
        }

        /// <summary>
        /// Only the user and its stored account change; no USER_VARIABLES_UPDATE event is posted,
        /// while the real server sends one to the user and to those in its rooms.
        /// </summary>
        private static void SetUserVariables(User me, List<UserVariable> vars)
        {
            accounts.TryGetValue(me.Name, out var account);
            foreach (var v in vars)
            {
                if (v == null)
                    continue;
                me.Vars[v.Name] = v;
                if (account != null && !v.IsNull() && account.Values.TryGetValue(v.Name, out var old))
                {
                    try
                    {
                        account.Values[v.Name] = old is double ? (object)v.GetDoubleValue() : v.GetIntValue();
                    }
                    catch (Exception)
                    {
                        // Not a number: the account keeps its old value.
                    }
                }
            }
        }

        private static void JoinRoom(SmartFox client, User me, JoinRoomRequest r)
        {
            Room room = FindByName(r.Name);
            string error = null;
            if (room == null)
                error = "Room " + r.Name + " does not exist";
            else if (room.Members.Contains(me))
                error = "Already joined in room " + room.Name;
            else if (r.AsSpectator ? room.SpectatorCount >= room.MaxSpectators : room.UserCount >= room.MaxUsers)
                error = "Room " + room.Name + " is full";
            if (error != null)
            {
                Post(client, SFSEvent.ROOM_JOIN_ERROR, "errorMessage", error, "errorCode", (short)20);
                return;
            }
            // The callers leave no room id to leave: the last joined room is left, as the real server does.
            Join(me, room, client.LastJoinedRoom, r.AsSpectator);
        }

        private static void Join(User me, Room room, Room toLeave, bool asSpectator)
        {
            if (toLeave != null && toLeave != room && toLeave.Members.Contains(me))
                Leave(me, toLeave);
            var others = room.Members.ToList();
            room.Members.Add(me);
            if (asSpectator)
                room.Spectators.Add(me);
            me.Joined.Add(room);
            Post(ClientOf(me), SFSEvent.ROOM_JOIN, "room", room);
            foreach (var u in others)
                Post(ClientOf(u), SFSEvent.USER_ENTER_ROOM, "user", me, "room", room);
        }

        // The leaver is told too unless it is already logged out (disconnect).
        private static void Leave(User me, Room room)
        {
            room.Members.Remove(me);
            room.Spectators.Remove(me);
            me.Joined.Remove(room);
            Post(ClientOf(me), SFSEvent.USER_EXIT_ROOM, "user", me, "room", room);
            foreach (var u in room.Members)
                Post(ClientOf(u), SFSEvent.USER_EXIT_ROOM, "user", me, "room", room);
            if (room.IsGame && room.Members.Count == 0)
                rooms.Remove(room);
        }

        private static void CreateRoom(SmartFox client, User me, CreateRoomRequest r)
        {
            var s = r.Settings;
            if (s == null || string.IsNullOrEmpty(s.Name) || FindByName(s.Name) != null)
            {
                Post(client, SFSEvent.ROOM_CREATION_ERROR, "errorMessage", "Room name " + s?.Name + " is already taken", "errorCode", (short)12);
                return;
            }
            var room = new Room(++nextRoomId, s.Name, s.GroupId ?? "default", s.IsGame, s.MaxUsers, s.MaxSpectators);
            foreach (var v in s.Variables.Where(v => v != null))
                room.Vars[v.Name] = v;
            rooms.Add(room);
            // ROOM_ADD goes to every logged-in client here, while the real server sends it only to
            // users subscribed to the room's group.
            foreach (var c in online.Values)
                Post(c, SFSEvent.ROOM_ADD, "room", room);
        }

        private static void SetRoomVariables(SmartFox client, User me, SetRoomVariablesRequest r)
        {
            var room = r.Room ?? client.LastJoinedRoom;
            if (room == null || !room.Members.Contains(me))
                return;
            var set = r.Variables.Where(v => v != null).ToList();
            Action apply = () => set.ForEach(v => room.Vars[v.Name] = v);
            apply();
            foreach (var u in room.Members)
            {
                var evt = Post(ClientOf(u), SFSEvent.ROOM_VARIABLES_UPDATE, "room", room, "changedVars", set.Select(v => v.Name).ToList());
                if (evt != null)
                    evt.BeforeDispatch = apply;
            }
        }

        private static void Invite(User me, InviteUsersRequest r)
        {
            // Only User objects are invited, as by the real server; names are ignored.
            foreach (var entry in r.InvitedUsers)
            {
                if (!(entry is User u) || !online.TryGetValue(u.Name, out var target))
                    continue;
                var invitation = new SFSInvitation(++nextInvitationId, me, target.Me, r.Params);
                invitations[invitation.Id] = invitation;
                Post(target, SFSEvent.INVITATION, "invitation", invitation);
            }
        }

        private static void Reply(User me, InvitationReplyRequest r)
        {
            if (r.Invitation == null || !invitations.TryGetValue(r.Invitation.Id, out var pending) || pending.Invitee != me)
                return;
            invitations.Remove(pending.Id);
            // The event carries only the reply; the real INVITATION_REPLY event also carries the
            // invitee and the reply data.
            Post(ClientOf(pending.Inviter), SFSEvent.INVITATION_REPLY, "reply", r.Reply);
        }

        private static Room FindByName(string name) => rooms.FirstOrDefault(r => r.Name == name);

        private static SmartFox ClientOf(User u) =>
            u != null && online.TryGetValue(u.Name, out var c) && c.Me == u ? c : null;

        private static BaseEvent Post(SmartFox to, string type, params object[] pairs)
        {
            if (to == null)
                return null;
            var args = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                args[(string)pairs[i]] = pairs[i + 1];
            var evt = new SFSEvent(type, args);
            outbox.Enqueue((to, evt));
            return evt;
        }

        // Runs one server operation, then delivers the queued events (sends made by handlers while delivering queue behind).
        private static void Run(Action action)
        {
            lock (Sync)
            {
                action();
                if (flushing)
                    return;
                flushing = true;
                try
                {
                    while (outbox.Count > 0)
                    {
                        var (client, evt) = outbox.Dequeue();
                        client.Dispatch(evt);
                    }
                }
                finally
                {
                    flushing = false;
                }
            }
        }

        private class ServerRoomManager : IRoomManager
        {
            public List<Room> GetRoomListFromGroup(string groupId)
            {
                lock (Sync)
                    return rooms.Where(r => r.GroupId == groupId).ToList();
            }

            public Room GetRoomByName(string name)
            {
                lock (Sync)
                    return FindByName(name);
            }
        }
    }
}
