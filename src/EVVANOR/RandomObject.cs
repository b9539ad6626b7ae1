/*
 * Weighted entries for random selection: a base weight, extended with list position, name and
 * ADTYPE.
 */
using UnityEngine;
namespace EVVANOR
{
    public class RandomObject
    {
        public int Weight { get; set; }
    }

    public class ItemRandomObject : RandomObject
    {
        public int item { get; set; }
        public string name { get; set; }
        public ADTYPE adtype { get; set; }
    }
}
