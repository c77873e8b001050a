// Stand-in for Netcode for GameObjects with no game network: a host that no client reaches, and a client that
// finds no host, so on its next frame it is disconnected without a reason, as a transport that finds no host.
namespace Unity.Netcode
{
    public class NetworkManager : UnityEngine.MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public event System.Action<ulong> OnClientDisconnectCallback;
        public ulong LocalClientId { get; }
        public string DisconnectReason => "";
        public bool IsHost { get; private set; }
        bool connecting;
        public NetworkManager() => Singleton = this;
        public void StartHost() => IsHost = true;
        public void StartClient() => connecting = true;
        public void Shutdown() => connecting = IsHost = false;
        void Update()
        {
            if (!connecting) return;
            connecting = false;
            OnClientDisconnectCallback?.Invoke(LocalClientId);
        }
    }
}
