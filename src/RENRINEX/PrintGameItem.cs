/*
 * Holds ID and Type; PrintGame reads Type 1 as unprinted and 0 as printed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class PrintGameItem : MonoBehaviour
    {
        public int ID;

        public int Type;
    }
}
