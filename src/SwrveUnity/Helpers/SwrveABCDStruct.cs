/*
 * Groups four unsigned 32-bit fields in one internal value type, copied whole.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Concurrent;

namespace SwrveUnity.Helpers
{
    internal struct SwrveABCDStruct
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
