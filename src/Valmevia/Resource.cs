/*
 * Declares an empty internal class with no members.
 */
using Valmevia;
using UnityEngine;

namespace Valmevia
{
    class Resource
    {
    }
}
