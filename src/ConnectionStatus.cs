/// <summary>
/// Connection and room-joining stages, numbered upward from NotConnected at 1.
/// </summary>
public enum ConnectionStatus
{
    NotConnected = 1,
    Connected,
    LoggedIn,
    LoggedOut,
    Joining,
    JoinedRoom
}
