using UnityEngine.UI;
using UnityEngine;

namespace Valmevia
{
/// <summary>
/// Empty manager with no per-frame work.
/// </summary>
public class InputManager:MonoSingleton<InputManager>
{
   

    public override void Initialize()
    {
    }

    public override void Release()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
}
