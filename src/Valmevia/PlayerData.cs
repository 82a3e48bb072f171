/*
 * Plain data record of a player's profile, with fixed default equipment and item ID arrays of five
 * and thirteen entries.
 */
using UnityEngine;
namespace Valmevia
{
    public class PlayerData
    {
        public int ID;
        public int Level;
        public string Name;
        public int Exp;
        public int Gold;
        public int CP;
        public int[] BagUnlockStatus;
        public int[] Equipments = new int[5] { 1, 5, 36, 157, 152 };
        public int[] Items = new int[13] { 15029, 15018, 15036, 15042, 15038, 15005, 15010, 15019, 15021, 15023, 10012, 10013, 10014 };

    }
}
