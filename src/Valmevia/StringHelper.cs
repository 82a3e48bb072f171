/*
 * Provides a static method that returns an empty string for any integer time.
 */
using UnityEngine;

namespace Valmevia
{
    public class StringHelper
    {
        static public string GetTimeString(int time)
        {
            return "";
        }
    }
}
