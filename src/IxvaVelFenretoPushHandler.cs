/// <summary>
/// The push gateway's shared types: the kinds of notification and the answers of the register and
/// update calls (IxvaVelFenretoPushBase and its platform versions).
/// </summary>
public class IxvaVelFenretoPushHandler
{
    public enum PushNotificationType
    {
        None = 0,
        Sound,
        Vibrate,
        SoundAndVibrate,
    }

    /// <summary>
    /// Answer of the registration: success and the registration id (or the error text).
    /// </summary>
    public delegate void PushRegistedCallbackFunc(bool isSuccess, string result);

    /// <summary>
    /// Answer of the update of the user's push settings.
    /// </summary>
    public delegate void PushUpdateCallbackFunc(bool isSuccess, string result);
}
