/*
 * Runs the connection menu, where a chosen name is checked by starting a client as a probe and
 * reading the disconnect reason that comes back. The host and client buttons then start the real
 * session and hide the menu panels, children 0 and 1 of this object. The disconnect callback and
 * DisconnectNoServer share the connected flag and both reset the buttons and indicators for
 * another attempt. A two-second Invoke covers the case where no answer arrives.
 */
using UnityEngine;
using Unity.Netcode;
using TMPro;
using UnityEngine.UI;

public class NetCodeUI : MonoBehaviour
{
    [SerializeField] private Button host;
    [SerializeField] private Button client;
    public string playerName = "NoName";
    [SerializeField] TMP_InputField inputField;
    [SerializeField] GameObject erlaubt;
    [SerializeField] GameObject vergeben;
    [SerializeField] GameObject closed;
    private bool nameAllowed;
    private bool connected;
    private Transform tabParent;

    private void Awake()
    {
        NetworkManager.Singleton.OnClientDisconnectCallback += (clientId) =>
        {
            // Only the local client's own disconnect is handled.
            if (NetworkManager.Singleton.LocalClientId != clientId)
                return;
            
            print("Disconnected");
            // An answer arrived, so the pending DisconnectNoServer timeout is stopped.
            CancelInvoke();
            switch (NetworkManager.Singleton.DisconnectReason)
            {
                // "no" marks the name as taken and "yes" as allowed; any other reason is shown as
                // a closed server.
                case "no":
                    vergeben.SetActive(true);
                    closed.SetActive(false);
                    nameAllowed = false;
                    break;
                case "yes":
                    vergeben.SetActive(false);
                    closed.SetActive(false);
                    nameAllowed = true;
                    break;

                default:
                    vergeben.SetActive(false);
                    closed.SetActive(true);
                    nameAllowed = false;
                    break;
            }
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);

            erlaubt.SetActive(nameAllowed);
            // Joining as client needs an accepted name, while hosting stays possible either way.
            client.interactable = nameAllowed;
            host.interactable = true;
            connected = false;
            // Removes every child of the Tab-tagged object, walking backwards by index.
            for (int i = tabParent.childCount - 1; i >= 0; i--)
            {
                Destroy(tabParent.GetChild(i).gameObject);
            }
        };
        host.onClick.AddListener(() => {
            NetworkManager.Singleton.StartHost();
            connected = true;
            Hide();
        });
        client.onClick.AddListener(() =>
        {
            NetworkManager.Singleton.StartClient();
            connected = true;
            Hide();
        });
        // The client button stays locked until a name check succeeds.
        client.interactable = false;
    }

    void Start()
    {
        tabParent = GameObject.FindGameObjectWithTag("Tab").transform;
    }

    public void Disconnect()
    {
        DisconnectNoServer();
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        for (int i = tabParent.childCount - 1; i >= 0; i--)
        {
            Destroy(tabParent.GetChild(i).gameObject);
        }
    }

    private void Hide()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void NameEntered()
    {
        playerName = inputField.text;
        host.interactable = false;
        client.interactable = false;
        NetworkManager.Singleton.StartClient();
        connected = true;
        // If no answer arrives within 2 seconds the probe is shut down and shown as closed; the
        // callback cancels this call.
        Invoke("DisconnectNoServer",2);
    }
    public bool IsNameSearch()
    {
        return !nameAllowed;
    }

    public void DisconnectNoServer()
    {
        // Guards repeated calls, such as the timeout firing after a manual Disconnect, from
        // shutting down a second time.
        if (!connected)
        {
            return;
        }
        NetworkManager.Singleton.Shutdown();
        connected = false;
        erlaubt.SetActive(false);
        closed.SetActive(true);
        vergeben.SetActive(false);
        client.interactable = false;
        host.interactable = true;
    }
}
