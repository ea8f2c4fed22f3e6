// Stand-in for UnityEngine's legacy networking types (the engine is absent here): they only appear in message signatures, and no message is ever sent.
namespace UnityEngine
{
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }
	public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2, RegistrationSucceeded = 3, HostListReceived = 4 }

	public struct NetworkPlayer { }
	public struct NetworkMessageInfo { }
	public class BitStream { }
	public class NetworkView : Behaviour { }
}
