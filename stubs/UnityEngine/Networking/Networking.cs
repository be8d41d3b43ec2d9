// Stand-in for Unity's UNET high-level API (UnityEngine.Networking; engine not available here): one
// process is both server and client; net ids are handed out per GameObject; writer and reader round-trip
// through an in-memory buffer.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ClientCallbackAttribute : System.Attribute
    {
    }

    public struct NetworkInstanceId : System.IEquatable<NetworkInstanceId>
    {
        public NetworkInstanceId(uint value)
        {
            Value = value;
        }

        public uint Value { get; }

        public static NetworkInstanceId Zero { get { return new NetworkInstanceId(0); } }

        public bool IsEmpty()
        {
            return Value == 0;
        }

        public bool Equals(NetworkInstanceId other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId && Equals((NetworkInstanceId)obj); }
        public override int GetHashCode() { return (int)Value; }
        public override string ToString() { return Value.ToString(); }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.Value == b.Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.Value != b.Value; }
    }

    /// <summary>Net ids of GameObjects, given on first use (this stand-in has no NetworkIdentity).</summary>
    internal static class NetworkIds
    {
        static readonly Dictionary<GameObject, uint> ids = new Dictionary<GameObject, uint>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<uint, GameObject> objects = new Dictionary<uint, GameObject>();

        internal static NetworkInstanceId Of(GameObject go)
        {
            if (go == null)
            {
                return NetworkInstanceId.Zero;
            }
            uint id;
            if (!ids.TryGetValue(go, out id))
            {
                id = (uint)ids.Count + 1;
                ids[go] = id;
                objects[id] = go;
            }
            return new NetworkInstanceId(id);
        }

        internal static GameObject Find(NetworkInstanceId netId)
        {
            GameObject go;
            return objects.TryGetValue(netId.Value, out go) && go != null ? go : null;
        }

        static void HostReset()
        {
            ids.Clear();
            objects.Clear();
        }
    }

    public static class ClientScene
    {
        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return NetworkIds.Find(netId);
        }
    }

    public static class NetworkClient
    {
        /// <summary>
        /// Fixed true in this stub; in Unity it is true only while a client is active.
        /// </summary>
        public static bool active { get { return true; } }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        uint dirtyBits;

        /// <summary>
        /// Both are fixed true in this stub, since one process is both server and client; in Unity
        /// each depends on where the object is running.
        /// </summary>
        public bool isServer { get { return true; } }
        public bool isClient { get { return true; } }
        public uint syncVarDirtyBits { get { return dirtyBits; } }

        public void SetDirtyBit(uint dirtyBit)
        {
            dirtyBits |= dirtyBit;
        }

        /// <summary>A changed object marks the bit dirty and updates both the field and its net id.</summary>
        protected void SetSyncVarGameObject(GameObject newGameObject, ref GameObject gameObjectField, uint dirtyBit, ref NetworkInstanceId netIdField)
        {
            // Every non-null object gets an id here on first use, whereas Unity reads the id from
            // the object's NetworkIdentity.
            NetworkInstanceId newId = NetworkIds.Of(newGameObject);
            NetworkInstanceId oldId = NetworkIds.Of(gameObjectField);
            if (newId != oldId)
            {
                SetDirtyBit(dirtyBit);
                gameObjectField = newGameObject;
                netIdField = newId;
            }
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        public virtual void PreStartClient()
        {
        }
    }

    public class NetworkWriter
    {
        readonly List<byte> buffer = new List<byte>();

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        /// <summary>Seven bits per byte, low bits first; the top bit marks that more bytes follow.</summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                buffer.Add((byte)(value | 0x80));
                value >>= 7;
            }
            buffer.Add((byte)value);
        }

        public void Write(NetworkInstanceId value)
        {
            WritePackedUInt32(value.Value);
        }

        /// <summary>Writes the object's net id (0 for none).</summary>
        public void Write(GameObject value)
        {
            Write(NetworkIds.Of(value));
        }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        public NetworkReader(byte[] buffer)
        {
            this.buffer = buffer;
        }

        public NetworkReader(NetworkWriter writer) : this(writer.ToArray())
        {
        }

        /// <summary>
        /// This reads only this stub's seven-bit format; Unity's packed integers use a different
        /// byte layout, so bytes written by Unity would not decode here.
        /// </summary>
        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                if (position >= buffer.Length)
                {
                    throw new System.IndexOutOfRangeException("NetworkReader: read past the end of the buffer");
                }
                byte b = buffer[position++];
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
        }

        public NetworkInstanceId ReadNetworkId()
        {
            return new NetworkInstanceId(ReadPackedUInt32());
        }

        public GameObject ReadGameObject()
        {
            NetworkInstanceId id = ReadNetworkId();
            return id.IsEmpty() ? null : ClientScene.FindLocalObject(id);
        }
    }
}
