/// <summary>
/// Stages of the connection to the server.
/// </summary>
public enum ConnectionState
{
    Disconnected, 
    Connecting, 
    Connected, 
    Disconnecting, 
    InitializingApplication
}
public enum ServerConnection
{
    MasterServer, 
    GameServer, 
    NameServer
}
/// <summary>
/// Stored as a byte. Values 0 and 2 are used and 1 is unassigned.
/// </summary>
public enum LobbyType : byte
{
    Default = 0, 
    SqlLobby = 2
}
public enum MatchmakingMode : byte
{
    FillRoom = 0, 
    SerialMatching = 1, 
    RandomMatching = 2
}
/// <summary>
/// Values do not follow declaration order: none is 4 and au is 5. Do not renumber by position.
/// </summary>
public enum CloudRegionCode
{
    eu = 0, 
    us = 1, 
    asia = 2, 
    jp = 3, 
    au = 5, 
    none = 4
}
/// <summary>
/// Stored as a byte. None is 255, set apart from the real types numbered from 0.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0, 
    Steam = 1, 
    Facebook = 2, 
    None = 255
}
public enum OwnershipOption
{
	Fixed,
	Takeover,
	Request,
}
public enum ViewSynchronization {
	Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange,
}
public enum OnSerializeTransform
{
	OnlyPosition, 
	OnlyRotation, 
	OnlyScale, 
	PositionAndRotation, 
    All
}
public enum OnSerializeRigidBody {
	OnlyVelocity,
	OnlyAngularVelocity,
	All,
}
public enum PickupCharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
public enum CharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
/// <summary>
/// Ordered from least output to most.
/// </summary>
public enum PhotonLogLevel
{
	/// <summary>Only logs serious errors in the Photon system.</summary>
	ErrorsOnly, 
	/// <summary>Informational will log additional info messages. This makes sense while your game is in development.</summary>
	Informational, 
	/// <summary>Full enabled all (error) messages, infos and full debug output.</summary>
	Full
}
