/*
 * Names four gizmo shapes: wire or solid sphere and cube.
 */
#pragma warning disable 1591

namespace ExitGames.Client.GUI
{
    using UnityEngine;

    public enum GizmoType
    {
        WireSphere, 
        Sphere, 
        WireCube, 
        Cube
    }
}

#pragma warning restore 1591
