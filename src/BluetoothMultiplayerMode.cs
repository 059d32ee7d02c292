/// <summary>
/// Byte-sized Bluetooth play role: None is zero, then Server, Client.
/// </summary>
public enum BluetoothMultiplayerMode : byte
{
    None = 0,
    Server,
    Client
}
