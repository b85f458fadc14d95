using UnityEngine;

/// <summary>
/// The login screen's component: it holds the platform login button and takes the answer of the
/// platform login started by IxvaVelDraveLioHandler.FirstLogin.
/// </summary>
public class GameLoginProcessor : MonoBehaviour
{
    public static GameLoginProcessor inst;

    public GameObject globalLoginBtn;

    public string UserKey { get; private set; }

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        if (inst == this)
            inst = null;
    }

    /// <summary>
    /// The login answered: the button goes away on success and comes back on failure.
    /// </summary>
    public void KakaoLoginCallbackFunc(bool isSuccess, string userKey, string message)
    {
        Debug.Log("[GameLoginProcessor] " + message);

        if (isSuccess)
            UserKey = userKey;

        if (globalLoginBtn != null)
            globalLoginBtn.SetActive(!isSuccess);
    }
}
