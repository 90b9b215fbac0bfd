/// <summary>
/// What CrossCtl hands to a scene controller's handleNetworkEvent: a server reply, a login
/// result, or a lost connection.
/// </summary>
public enum NetworkEvent
{
	Msg,
	Logined,
	PassMismatch,
	Disconnected,
}
