using System;

namespace Valmevia
{
    /// <summary>
    /// This Action type lives in the Valmevia namespace, so inside it, it takes precedence over
    /// System.Action.
    /// </summary>
    public delegate void Action();

    public delegate void Action<T1, T2>(T1 obj1, T2 obj2);

    public delegate object ConvertStringToObject(string input);
}
