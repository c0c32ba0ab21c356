// Stand-in for the Cinemachine package, not Cinemachine: the cameras hold the values that the scripts
// set, and nothing here moves a camera.
using UnityEngine;

namespace Cinemachine;

public struct LensSettings
{
    public float Dutch;
    public override string ToString() => "Dutch " + Dutch;
}

public class CinemachineComposer { public float m_ScreenY = 0.5f; }

public class CinemachineVirtualCamera : Behaviour
{
    readonly CinemachineComposer composer = new();
    public T GetCinemachineComponent<T>() where T : class => composer as T;
}

public class CinemachineFreeLook : Behaviour
{
    public LensSettings m_Lens;
    readonly CinemachineVirtualCamera[] rigs = { new(), new(), new() };
    public CinemachineVirtualCamera GetRig(int i) => rigs[i];
}
