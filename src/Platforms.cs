/// <summary>
/// Five platform names, numbered implicitly from Google at zero.
/// </summary>
public enum Platforms
{
	Google,
	Samsung,
	Amazon,
	Nokia,
	IPhone
}
