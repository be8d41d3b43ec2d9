// Stand-in for the Oculus Platform SDK (Oculus.Platform; the platform service is not available here): every call
// answers through a Request whose callback runs when the game calls Request.RunCallbacks(). Leaderboards and rooms
// are kept in memory (emptied by Host.Reset); the logged-in user is this machine (SystemInfo.deviceName).
using System;
using System.Collections.Generic;
using System.Linq;
using Oculus.Platform.Models;

namespace Oculus.Platform
{
    public enum LeaderboardFilterType { None }

    public enum LeaderboardStartAt { Top }

    public enum RoomJoinPolicy { InvitedUsers }

    public abstract class Message
    {
        internal object payload;
        internal string errorText;

        public bool IsError { get { return errorText != null; } }

        public LeaderboardEntryList GetLeaderboardEntryList()
        {
            return payload as LeaderboardEntryList;
        }

        public Models.Room GetRoom()
        {
            return payload as Models.Room;
        }
    }

    public class Message<T> : Message
    {
        public delegate void Callback(Message<T> message);

        internal Message(T data, string error)
        {
            payload = data;
            errorText = error;
        }
    }

    /// <summary>Answers wait in order until RunCallbacks; an answer whose request has no callback is dropped.</summary>
    public class Request
    {
        static readonly List<Request> queue = new List<Request>();

        internal Request()
        {
            queue.Add(this);
        }

        internal virtual void Deliver()
        {
        }

        /// <summary>Delivers the answers queued before this call (at most limit of them; 0: all).</summary>
        public static void RunCallbacks(uint limit = 0)
        {
            int count = limit == 0 ? queue.Count : (int)Math.Min(limit, (uint)queue.Count);
            for (int i = 0; i < count && queue.Count > 0; i++)
            {
                Request request = queue[0];
                queue.RemoveAt(0);
                request.Deliver();
            }
        }

        static void HostReset()
        {
            queue.Clear();
        }
    }

    public sealed class Request<T> : Request
    {
        readonly Message<T> answer;
        Message<T>.Callback callback;

        internal Request(T data, string error = null)
        {
            answer = new Message<T>(data, error);
        }

        public Request<T> OnComplete(Message<T>.Callback callback)
        {
            this.callback = callback;
            return this;
        }

        internal override void Deliver()
        {
            if (callback != null)
            {
                callback(answer);
            }
        }
    }

    public static class Leaderboards
    {
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>Keeps the user's best score unless forceUpdate; the answer says whether the entry changed.</summary>
        public static Request<bool> WriteEntry(string leaderboardName, long score, byte[] extraData = null, bool forceUpdate = false)
        {
            Dictionary<string, long> board;
            if (!boards.TryGetValue(leaderboardName, out board))
            {
                boards[leaderboardName] = board = new Dictionary<string, long>();
            }
            string user = UnityEngine.SystemInfo.deviceName;
            long old;
            bool changed = forceUpdate || !board.TryGetValue(user, out old) || score > old;
            if (changed)
            {
                board[user] = score;
            }
            return new Request<bool>(changed);
        }

        /// <summary>The board's best entries first (an unwritten board is empty).</summary>
        public static Request<LeaderboardEntryList> GetEntries(string leaderboardName, int limit, LeaderboardFilterType filter, LeaderboardStartAt startAt)
        {
            LeaderboardEntryList list = new LeaderboardEntryList();
            Dictionary<string, long> board;
            if (boards.TryGetValue(leaderboardName, out board))
            {
                foreach (KeyValuePair<string, long> entry in board.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).Take(limit))
                {
                    list.items.Add(new LeaderboardEntry(entry.Value, new User(entry.Key)));
                }
            }
            return new Request<LeaderboardEntryList>(list);
        }

        static void HostReset()
        {
            boards.Clear();
        }
    }

    public static class Rooms
    {
        static readonly Dictionary<ulong, Models.Room> rooms = new Dictionary<ulong, Models.Room>();
        static ulong lastRoomId;

        /// <summary>
        /// This stub ignores joinPolicy, maxUsers and subscribeToUpdates and only numbers the room.
        /// The Platform service, by contrast, applies the join policy and user limit to the room it
        /// creates.
        /// </summary>
        public static Request<Models.Room> CreateAndJoinPrivate(RoomJoinPolicy joinPolicy, uint maxUsers, bool subscribeToUpdates = false)
        {
            Models.Room created = new Models.Room(++lastRoomId);
            rooms[created.ID] = created;
            return new Request<Models.Room>(created);
        }

        public static Request<Models.Room> SetDescription(ulong roomID, string description)
        {
            Models.Room found;
            if (!rooms.TryGetValue(roomID, out found))
            {
                return new Request<Models.Room>(null, "Room " + roomID + " not found");
            }
            found.Description = description;
            return new Request<Models.Room>(found);
        }

        /// <summary>The invite dialog belongs to the headset's system UI; nothing answers it here.</summary>
        public static Request LaunchInvitableUserFlow(ulong roomID)
        {
            return new Request();
        }

        public static Request<Models.Room> Leave(ulong roomID)
        {
            Models.Room found;
            if (!rooms.TryGetValue(roomID, out found))
            {
                return new Request<Models.Room>(null, "Room " + roomID + " not found");
            }
            rooms.Remove(roomID);
            return new Request<Models.Room>(found);
        }

        static void HostReset()
        {
            rooms.Clear();
            lastRoomId = 0;
        }
    }
}

namespace Oculus.Platform.Models
{
    public class DeserializableList<T>
    {
        internal readonly List<T> items = new List<T>();

        public int Count { get { return items.Count; } }

        public T this[int index] { get { return items[index]; } }
    }

    public class LeaderboardEntryList : DeserializableList<LeaderboardEntry>
    {
    }

    public class LeaderboardEntry
    {
        public readonly long Score;
        public readonly User User;

        internal LeaderboardEntry(long score, User user)
        {
            Score = score;
            User = user;
        }
    }

    public class User
    {
        public readonly string OculusID;

        internal User(string oculusID)
        {
            OculusID = oculusID;
        }
    }

    public class Room
    {
        public readonly ulong ID;
        public string Description;

        internal Room(ulong id)
        {
            ID = id;
        }
    }
}
