using UnityEngine;

/// <summary>
/// Defines an interface to use for observable components of PhotonNetwork.
/// </summary>
/// <remarks>
/// The Stream instance includes a isWriting value which is true for objects we own.\n
/// PhotonMessageInfo provides more info about the sender of a message.
/// </remarks>
public interface IPunObservable {
	/// <summary>
	/// Called by PhotonNetwork as part of the serialization of a PhotonView, if observed by that PV.
	/// </summary>
	/// <param name="stream">Write or read member values of custom type here.</param>
	/// <param name="info">Not much info about the sender of this, but at least it includes the timestamp when this was sent.</param>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
