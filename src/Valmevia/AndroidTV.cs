/*
 * Subclass of the GameInput singleton that adds no members of its own.
 */
using UnityEngine;
namespace Valmevia
{
    public class AndroidTV : GameInput
    {




    }
}
