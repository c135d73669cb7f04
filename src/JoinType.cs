/*
 * Names four join modes: create, join, random, join-or-create on demand.
 */
using UnityEngine;

internal enum JoinType
{
    CreateGame, 
    JoinGame, 
    JoinRandomGame, 
	JoinOrCreateOnDemand,
}
